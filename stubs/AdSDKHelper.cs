// Stand-in for AdSDKHelper, the Google Play sign-in and leaderboard helper: nothing leaves this machine;
// it keeps the sign-in and the posted scores and prints them.
using System;
using System.Collections.Generic;

public class AdSDKHelper {

	public static AdSDKHelper Instance { get; } = new AdSDKHelper();

	bool signedIn;

	/// <summary>
	/// The last score posted to each leaderboard.
	/// </summary>
	public readonly Dictionary<string, int> posted = new Dictionary<string, int>();

	public bool isSignedGooglePlay() => signedIn;

	public void signInGooglePlay() { signedIn = true; Console.WriteLine("Google Play: signed in"); }

	public void postScore(int score, string board) { posted[board] = score; Console.WriteLine("Google Play: " + board + " " + score); }
}

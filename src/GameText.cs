/*
 * Fixed English interface strings read by name as constants.
 */
using UnityEngine;

public class GameText : MonoBehaviour {
	
	public const string KILL_BOSS = "Kill the bad Stupid Boss 1";
	
	public const string PLAY = "PLAY";
	public const string EXIT = "EXIT";
	
	public const string MORE = "MORE";
	
	public const string RATE = "RATE";
	
	/// <summary>
	/// The 30 seconds is written into the text and does not follow GameData.TIME.
	/// </summary>
	public const string GAME_INTRODUCE = "Give the stickman boss as much pain as\n possible in 30 seconds.\n" +
		"You can drag him around or choose one of\n" +
			"the weaposns in the menu.\n";
	
	public const string OK = "OK";
	
	public const string SCORE = "Score:";
}

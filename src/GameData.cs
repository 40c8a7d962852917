/*
 * Shared constants and tables read statically by other scripts, including the PlayerPrefs key
 * names used by the saved count and the ad setting.
 */
using UnityEngine;

public class GameData : MonoBehaviour {

	/// <summary>
	/// GameFlash subtracts GUN from a weapon index to pick its slot, so GUN and PAO must stay
	/// consecutive.
	/// </summary>
	public const int PRESS = 0;
	public const int KNIFE = 1;
	public const int GUN = 2;
	public const int PAO = 3;

	public static int[] HURTS = new int[]{ 2000, 4000, 5000,7000};
	public static int[] HURTSGRADES = new int[]{ 10000, 30000, 50000, 80000,120000};
	public static int[] STARTANGLE = new int[]{ 0, 0, 90,90};

	public static string[] BULLETNAME = new string[]{"bulleta","bulletb"};

	public static int[] BOMBSPEED = new int[]{ 20, 35 };

	public static string EXPLOSION = "EXPLOSION";

	public static int[] SCORES = new int[]{ 100, 200,300,400};

	public static int[] DIACOST = new int[]{ 1,5,10 };

	public static int[] DIAGET = new int[]{ 100,50,10};

	public const int TIME = 30;
	
	public const float BOMBDESTORY = 3;

	public const int BULLETA = 0;
	public const int BULLETB = 1;

	/// <summary>
	/// GameManager stores 20 under this key on first launch.
	/// </summary>
	public const string DIAKEY = "DIANUM";
	public const string RATELINK = "market://details?id=com.example.bossgame";

	public const string MOREGAMELINK = "market://details?id=com.example.moregame";
	public const string MOREGAMELINK1 = "market://details?id=com.example.moregame2";

	public const string ADKEY = "ADS";

	public const int DAIREVIEW = 3;
}

using UnityEngine;

/// <summary>
/// Global flags shared as statics, not tied to any scene object.
/// </summary>
public class GameSetting {
	
	/// <summary>
	/// 是否开启游戏
	/// </summary>
	public static bool GAME_START = false;
	
	/// <summary>
	/// 开启游戏广告.
	/// </summary>
	public static bool GAME_AD = true;
	
}

/*
 * Plays the game through the example scene as a player would, with typed commands run by
 * Scene.Run, and checks the Screen line, the PlayerPrefs and the captured console output. Each
 * test starts from a deleted PlayerPrefs file. Launch clears only the scene, so a test that
 * launches twice sees the prefs that its first launch left. The stub's Host, Input and Resources
 * are static and shared by every test, which is why the tests are kept from running in parallel.
 * Waits count frames of 0.02 seconds, so wait 1 runs 50 frames.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The jobs, played through the example's scene as a player would, then the rules that they rest on.
/// </summary>
public class GameTests {

	readonly StringWriter log = new StringWriter();

	/// <summary>
	/// xUnit makes a new instance for each test, so each one deletes the prefs file and sends the
	/// console to its own log, which the ad, sound and Google Play assertions read.
	/// </summary>
	public GameTests(){
		Host.ClearPrefs();
		Console.SetOut(log);
	}

	/// <summary>
	/// A start of the game: the scene built and its first frame run.
	/// </summary>
	static void Launch(){
		// Host.Clear keeps the prefs file but drops the cached copy, so a relaunch reads back what
		// was saved.
		Host.Clear();
		Scene.Build();
		Host.Frame();
	}

	static string Play(params string[] lines){
		foreach(string line in lines){
			// Every line must be a known command; a click on a button inside a hidden panel still
			// counts as run but invokes nothing.
			Assert.True(Scene.Run(line));
		}
		return Scene.Screen();
	}

	static GameBoss Boss => GameManager.GetInstance().GetGameBoss();

	const string Weapons = "click UIWeapon/Weapons/weapon/weapon";

	[Fact]
	public void FirstLaunchGivesDiamondsAndAdsALaterOneKeepsTheCount(){
		Launch();
		Play("wait 1");
		Assert.Equal(20, PlayerPrefs.GetInt(GameData.DIAKEY));
		Assert.Equal(1, PlayerPrefs.GetInt(GameData.ADKEY));
		Assert.Contains("ad: banner shown", log.ToString());
		// Split gives one more piece than there are matches, so 2 means exactly one AppLovin
		// interstitial.
		Assert.Equal(2, log.ToString().Split("ad: AppLovin interstitial").Length);
		PlayerPrefs.SetInt(GameData.DIAKEY, 7);
		Launch();
		Assert.Equal(7, PlayerPrefs.GetInt(GameData.DIAKEY));
	}

	[Fact]
	public void PlayShowsTheSceneAndStartsARound(){
		Launch();
		Assert.Equal("screen: UIScore | time 30 score 0 dia 20 | boss face0 wounds 0", Play("click UIMenu/Play"));
		Assert.Contains("sound: music", log.ToString());
		Assert.NotNull(GameObject.Find("Scene/Scene/room"));
	}

	[Fact]
	public void CountdownEndsInTheGameOverWithAnInterstitial(){
		Launch();
		Assert.StartsWith("screen: UIMenu | ", Play("wait 31"));
		// wait 31 on the menu runs 1550 frames with no round going; 15.5 seconds is 775 frames.
		Assert.Contains("time 14 ", Play("click UIMenu/Play", "wait 15.5"));
		Assert.DoesNotContain("Chartboost", log.ToString());
		Assert.Equal("screen: UIGameOver | time 0 score 0 dia 20 | boss none", Play("wait 16"));
		Assert.Contains("ad: Chartboost interstitial", log.ToString());
	}

	[Fact]
	public void TapsOnTheBossHurtItAndTapsBesideDoNothing(){
		Launch();
		Play("click UIMenu/Play", "wait 0.1");
		log.GetStringBuilder().Clear();
		// Pixel (568, 420) maps to world (0, 1) through the stub camera, the point that the
		// scene's boss box covers.
		Assert.Contains("score 100 ", Play("tap 568 420"));
		Assert.Contains("sound: Help", log.ToString());
		Assert.NotNull(GameObject.Find("Scene/Scene/Boss/Body/handafterR"));
		Assert.NotNull(GameObject.Find("pa"));
		// Pixel (100, 600) maps to world (-4.68, 2.8), a tap that is expected to score nothing.
		Assert.Contains("score 100 ", Play("wait 0.2", "tap 100 600"));
		Assert.Null(GameObject.Find("pa"));
		Assert.EndsWith("score 600 dia 20 | boss face1 wounds 4", Play("tap 568 420", "tap 568 420", "tap 568 420", "tap 568 420", "tap 568 420"));
	}

	[Fact]
	public void GunAndCannonFireBulletsThatHitTheBoss(){
		Launch();
		Play("click UIMenu/Play", "click UIScore/WeaponBtn", Weapons + 3, "tap 568 420");
		Assert.NotNull(GameObject.Find("bulleta"));
		Assert.NotNull(GameObject.Find("weapon/flash"));
		Assert.Contains("score 400 ", Play("wait 0.5"));
		Assert.Null(GameObject.Find("weapon/flash"));
		Assert.Null(GameObject.Find("Explosion"));
		Assert.Contains("score 800 ", Play("click UIScore/WeaponBtn", Weapons + 4, "tap 568 420", "wait 0.3"));
		Assert.NotNull(GameObject.Find("Explosion"));
		Assert.Contains("sound: EXPLOSION", log.ToString());
	}

	[Fact]
	public void BulletsGoAfterAnyCollisionOrThreeSeconds(){
		Launch();
		// Pixel (1000, 20) maps to world (4.32, -3), below the weapon at (4.5, -1.5); 0.2 seconds
		// is ten frames.
		Play("click UIMenu/Play", "click UIScore/WeaponBtn", Weapons + 3, "tap 1000 20", "wait 0.2");
		Assert.Null(GameObject.Find("bulleta"));
		// Pixel (1100, 600) maps to world (5.32, 2.8); the bullet is still there after 145 frames
		// and gone after ten more, 3.1 seconds in all.
		Assert.Contains("score 0 ", Play("tap 1100 600", "wait 2.9"));
		Assert.NotNull(GameObject.Find("bulleta"));
		Play("wait 0.2");
		Assert.Null(GameObject.Find("bulleta"));
	}

	[Fact]
	public void WeaponsCostDiamondsAndTooFewChangeNothing(){
		Launch();
		Assert.StartsWith("screen: UIScore,UIWeapon | ", Play("click UIMenu/Play", "click UIScore/WeaponBtn"));
		Assert.StartsWith("screen: UIScore | ", Play(Weapons + 2));
		Assert.Equal(19, PlayerPrefs.GetInt(GameData.DIAKEY));
		Assert.Contains("score 200 dia 19 ", Play("tap 568 420"));
		PlayerPrefs.SetInt(GameData.DIAKEY, 3);
		Assert.StartsWith("screen: UIScore,UIWeapon,UIBuy | ", Play("click UIScore/WeaponBtn", Weapons + 3));
		Assert.Equal(3, PlayerPrefs.GetInt(GameData.DIAKEY));
		Assert.Contains("score 400 ", Play("tap 568 420"));
		Assert.Contains("score 500 ", Play(Weapons + 1, "tap 568 420"));
		Assert.Equal(3, PlayerPrefs.GetInt(GameData.DIAKEY));
	}

	[Fact]
	public void TheDiamondButtonOpensTheBuyPanel(){
		Launch();
		Assert.StartsWith("screen: UIScore,UIBuy | ", Play("click UIMenu/Play", "click UIScore/Dia/DiaBuy"));
	}

	[Fact]
	public void TheRoomStopsTheBossWhichCriesHelpAndKeysAAndBMoveIt(){
		Launch();
		Play("click UIMenu/Play");
		Rigidbody2D body = Boss.GetComponent<Rigidbody2D>();
		// The stub never changes a velocity on contact, so a y of 0 five frames later shows that
		// the game's own code stopped the boss.
		body.velocity = new Vector2(0, -5);
		Play("wait 0.1");
		Assert.Equal(0, body.velocity.y);
		Assert.Contains("sound: Help", log.ToString());
		Assert.EndsWith("wounds 2", Play("key A"));
		Assert.True(Boss.GetHead().position.y > Boss.transform.position.y);
		Assert.EndsWith("face0 wounds 4", Play("key B", "key A"));
	}

	[Fact]
	public void PostAsksSignInAndPostsOnlyAPositiveScore(){
		Launch();
		Play("click UIMenu/Play", "wait 31", "click UIGameOver/Post");
		Assert.True(AdSDKHelper.Instance.isSignedGooglePlay());
		Assert.DoesNotContain("Google Play: BossKill", log.ToString());
		Play("click UIGameOver/Again", "tap 568 420", "wait 31", "click UIGameOver/Post");
		Assert.Contains("Google Play: BossKill Score 100", log.ToString());
	}

	[Fact]
	public void AgainResetsTheScoreAContinueKeepsItMenuAndExitAndEscape(){
		Launch();
		Play("click UIMenu/Play", "tap 568 420", "wait 31");
		// Called directly, as no button in the scene is wired to GameStart(false).
		GameManager.GetInstance().GameStart(false);
		Assert.Equal("screen: UIScore | time 30 score 100 dia 20 | boss face0 wounds 0", Scene.Screen());
		Assert.Equal("screen: UIScore | time 30 score 0 dia 20 | boss face0 wounds 0", Play("wait 31", "click UIGameOver/Again"));
		Assert.StartsWith("screen: UIMenu | ", Play("wait 31", "click UIGameOver/Menu"));
		Assert.Null(GameObject.Find("Scene/Scene"));
		Play("click UIMenu/Exit");
		Assert.True(Host.quit);
		Launch();
		Play("key Escape");
		Assert.True(Host.quit);
	}

	[Fact]
	public void NoAdsWhenTheAdsFlagIsNotOne(){
		// Set before Launch so that the value is in the file when the game first reads it.
		PlayerPrefs.SetInt(GameData.ADKEY, 0);
		Launch();
		Play("click UIMenu/Play", "wait 32");
		Assert.DoesNotContain("ad:", log.ToString());
	}

	[Fact]
	public void DamageRaisesTheWoundsAndFaceOneGradeAHit(){
		Launch();
		Play("click UIMenu/Play");
		// Screen counts the active hurt objects over head and body, five built for each, so wounds
		// stay between 0 and 10.
		Boss.AddHurt(10000);
		Assert.EndsWith("face0 wounds 0", Scene.Screen());
		Boss.AddHurt(25000);
		Assert.EndsWith("face1 wounds 4", Scene.Screen());
		Boss.AddHurt(0);
		Assert.EndsWith("face2 wounds 6", Scene.Screen());
		Boss.AddHurt(100000);
		Boss.AddHurt(0);
		Assert.EndsWith("face3 wounds 10", Scene.Screen());
		Boss.AddHurt(0);
		Boss.AddHurt(0);
		Assert.EndsWith("face3 wounds 10", Scene.Screen());
	}

	[Fact]
	public void TheHurtPoseEndsOneAndAHalfSecondsAfterTheLastHit(){
		Launch();
		// The last hit comes about one second before the check, so the pose is still on there and
		// gone 0.6 seconds later, 1.6 seconds after the hit.
		Play("click UIMenu/Play", "tap 568 420", "wait 1", "tap 568 420", "wait 1");
		Assert.True(GameObject.Find("Scene/Scene/Boss/Body/handafterL/hand").GetComponent<Animator>().enabled);
		Assert.Null(GameObject.Find("Scene/Scene/Boss/Body/handafterR1"));
		Play("wait 0.6");
		Assert.False(GameObject.Find("Scene/Scene/Boss/Body/handafterL/hand").GetComponent<Animator>().enabled);
		Assert.Null(GameObject.Find("Scene/Scene/Boss/Body/handafterR"));
	}
}

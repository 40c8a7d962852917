/*
 * Runs one timed round at a time and the ad display around it, reached through a static instance
 * set in Awake. Start seeds first-launch PlayerPrefs and shows the banner; GameStart loads the
 * boss prefab under the scene, caches the score panel and resets the clock; Update counts the
 * clock down and calls GameEnd at zero, which destroys the boss and shows the game-over panel.
 * Interstitial checks run every frame but only while the ad preference is 1, and hasChartboostAds
 * ties their display to the end of a round.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using ChartboostSDK;

public class GameManager : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake, so GetInstance returns null until then, and a later GameManager replaces the
	/// earlier one.
	/// </summary>
	private static GameManager instance = null;
	
	public static GameManager GetInstance(){
		
		return instance;
	}

	private int score;

	private float time = 0;

	private UIScore uiScore;

	private GameBoss gameBoss;

	public GameWeapon weapon;

	/// <summary>
	/// Set true only in Start and cleared once an interstitial is shown, so this path shows at most
	/// one such ad per launch.
	/// </summary>
	private bool showApplovinAds;


	private bool hasChartboostAds;

	private int frameCount;


	void Awake(){
		
		instance = this;
	}

	/// <summary>
	/// 初始化游戏数据.
	/// </summary>
	private void InitDia(){

		// On first launch there is no key, so Once becomes 1 and the count is set to 20; any later
		// launch finds the key, stores -1 and leaves the saved count alone.
		if (PlayerPrefs.HasKey ("Once")) {
			PlayerPrefs.SetInt("Once",-1);
		}else{
			PlayerPrefs.SetInt("Once",1);
		}

		if (PlayerPrefs.GetInt ("Once") > 0) {
			PlayerPrefs.SetInt(GameData.DIAKEY,20);
		}

	}
	
	void Start () {

		InitADs ();
		
		InitDia();
	
		showApplovinAds = true;
		
		ShowAdmobADs();

	}
	
	public void InitGame(){

		ShowMenu();

		SetSceneShow (false);

	}
	
	/// <summary>
	/// 得到场景对象
	/// </summary>
	/// <returns>The scene.</returns>
	private Transform GetScene(){
		
		GameObject scene = GameObject.Find("Scene");
		
		if(scene == null){
			return null;
		}
		
		// Looks for a child also named Scene inside the root Scene object, the same path GetBoss
		// uses.
		return scene.transform.FindChild("Scene");
		
	}
	
	// 播放背景声音
	public void PlayBgSound(){
		
		GetComponent<AudioSource>().Play();
	
	}
	
	// 设置场景显示
	public void SetSceneShow(bool isShow){
		
		Transform t = GetScene();
		
		if(t == null){
			return;
		}
		
		t.gameObject.SetActive(isShow);
		
	}
	
	/// <summary>
	/// 重新调整场景大小
	/// </summary>
	private void AdjustSceneBg(){
		
		Transform t = GetScene();
		
		if(t == null){
			return ;
		}
		
		
		Transform bg = t.FindChild("room");
				
		Sprite bgSprite = bg.GetComponent<SpriteRenderer>().sprite;
		
		Rect bgRect = bgSprite.rect;
		
		// Scales the background to cover 1136 by 640 pixel units: a 568 by 320 sprite gets scale
		// (2, 2).
		float x = 1136 / bgRect.width;
		
		float y = 640 / bgRect.height;
		
		bg.GetComponent<SpriteRenderer>().transform.localScale = new Vector3(x,y,0);
		
		
	}
	
	// 得到主菜单对象
	public Transform ShowMenu(){
		
		return UIManager.GetInstance().HideUIList("UIMenu");

	}
	
	// 游戏开始
	public void GameStart(bool flag){
		
		LoadBoss();
		
		Transform t = UIManager.GetInstance().HideUIList("UIScore");
		
		if(t != null){
			uiScore = t.GetComponent<UIScore>();
			uiScore.HideOther(true);
		}
		
		// With flag false the previous score is kept and only the clock and weapon are reset.
		InitData(flag);

		hasChartboostAds = false;

	}
	
	// 游戏结束
	public void GameEnd(){

		weapon.Init ();
		
		if(uiScore != null){
			
			uiScore.gameObject.SetActive(true);
			
			uiScore.HideOther(false);
		}
		
		DestoryBoss();
		
		ShowGameOver();

		hasChartboostAds = true;
	}
	
	/// <summary>
	/// 重置Boss
	/// </summary>
	private void InitBoss(){
		
		GameObject bossObj = GetBoss();
		
		
		GameBoss boss = bossObj.GetComponent<GameBoss>();
		
		
		boss.Init();
	}
	
	// 得到Boss对象
	public GameObject GetBoss(){
		
		return GameObject.Find("Scene/Scene/Boss");
	}
	
	private GameBoss GetGB(){
		
		GameObject boss = GetBoss();
		
		if(boss == null){
			return null;
		}
		
		return boss.GetComponent<GameBoss>();
	}
	
	// 得到游戏Boss脚本
	public GameBoss GetGameBoss(){
		
		// A destroyed boss compares equal to null in Unity, so after DestoryBoss the next call
		// looks up the newly loaded boss.
		if(gameBoss == null){
			gameBoss = GetGB();
		}
	
		return gameBoss;
	}
	
	// 加载Boss
	public GameObject LoadBoss(){
		
		Object BossObj=  Resources.Load("Prefabs/Boss1");
		
		
		if(BossObj == null){
			return null;
		}
		
		Vector3 pos = new Vector3(0,1.5f,0);
		
		GameObject bossPerfab = Instantiate(BossObj,pos,Quaternion.identity) as GameObject;
		
		Transform sceneTs = GetScene();
		
		
		// Assigning the parent keeps the world position (0, 1.5, 0); if GetScene returns null the
		// boss stays at the root.
		bossPerfab.transform.parent = sceneTs;
		
		// GetBoss and DestoryBoss find the boss by the path ending in this name.
		bossPerfab.name = "Boss";
		
		return bossPerfab;
	}
	
	// 销毁Boss
	public void DestoryBoss(){
		
		GameObject boss = GetBoss();
		
		Destroy(boss);
		
	}
	
	private void InitData(bool flag){
		
		time = GameData.TIME;
		
		if(flag){
			score = 0;
			UpdateScore();
		}

		UpdateTime ();
		
		weapon.Init();
	}
	
	
	void Update () {
		
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}

		CheckApplovinADs ();
		CheckChartBoostADs ();
		
		// Time is zero until GameStart and again once it runs out, so the countdown runs only in a
		// round and GameEnd fires once per round.
		if(time <= 0){
			return;
		}
		
		time -=  Time.deltaTime;
		
		if(time <= 0){
			time = 0;
			GameEnd();
		}

		UpdateTime ();
		
	}
	
	/// <summary>
	/// 重置显示时间.
	/// </summary>
	private void UpdateTime(){
	
		if (uiScore == null) {
			return;
		}

		// The cast truncates, so 29.7 seconds shows as 29.
		uiScore.UpdateTime ((int)time);
	
	}

	/// <summary>
	/// 重置分数显示.
	/// </summary>
	public void UpdateScore(){
		
		if(uiScore == null){
			return;
		}

		uiScore.UpdateScore(score);
	}

	/// <summary>
	/// 重置砖头显示.
	/// </summary>
	/// <param name="diaNum">Dia number.</param>
	public void UpdateDia(int diaNum){
		
		if(uiScore == null){
			return ;
		}

		uiScore.UpdateDiaNum (diaNum);

	}

	/// <summary>
	/// 增加分数
	/// </summary>
	/// <param name="addScore">Add score.</param>
	public void AddScore(int addScore){
		
		score += addScore;
		
		UpdateScore();
	}
	
	/// <summary>
	/// 得到分数
	/// </summary>
	/// <returns>The score.</returns>
	public int GetScore(){
		
		return score;
	}
	
	
	/// <summary>
	/// 获取UIScore脚本
	/// </summary>
	private void GetUIScore(){
		
		
		if(uiScore == null){
			
			uiScore = UIManager.GetInstance().GetTrans("UIScore").GetComponent<UIScore>();
		}
		
		
	}
	
	/// <summary>
	/// 显示游戏结束页面.
	/// </summary>
	public void ShowGameOver(){
		
		Transform t = UIManager.GetInstance().HideUIList("UIGameOver");
		
		if(t == null){
			return;
		}

		t.SetAsLastSibling();
	}

	/// <summary>
	/// 播放游戏声音.
	/// </summary>
	public void PlaySound(){
		
	}

	/// <summary>
	/// 上传分数.
	/// </summary>
	public void PostScore(){
		
		if(!AdSDKHelper.Instance.isSignedGooglePlay()){
			AdSDKHelper.Instance.signInGooglePlay();
		}
	
		int score = GetInstance().GetScore();
		
		if(score <= 0){
			return;
		}

		AdSDKHelper.Instance.postScore(score,"BossKill Score");
	}

	/// <summary>
	/// 检测是否可以显示ApplovinAds
	/// </summary>
	private void CheckApplovinADs(){
		
		if (!IsShowADs ()) {
			return;
		}
		
		if (!showApplovinAds) {
			return;
		}

		// Preloads every frame until an interstitial is ready, then shows it once.
		if (AppLovin.HasPreloadedInterstitial ()) {
			AppLovin.ShowInterstitial ();
			showApplovinAds = false;
		} else {
			AppLovin.PreloadInterstitial();
		}
		
	}
	
	private void CheckChartBoostADs(){
		
		if (!IsShowADs ()) {
			return;
		}
		
		// The counter grows each frame ads are enabled; on the 31st call it exceeds 30, the
		// pending interstitial is shown if there is one, both ad types are cached again and the
		// count restarts at 0.
		frameCount++;
		
		if (frameCount > 30) {
			
			if(hasChartboostAds){
				
				ShowChartBoostADs();
			}
			CacheChartBoostADs();
			frameCount = 0;
		}

	}
	
	private void ShowChartBoostADs(){
		
		if (Chartboost.hasInterstitial (CBLocation.Default)) {
			Chartboost.showInterstitial (CBLocation.Default);
			hasChartboostAds = false;
		}

	}
	
	private void CacheChartBoostADs(){
		
		Chartboost.cacheInterstitial(CBLocation.Default);
		Chartboost.cacheRewardedVideo (CBLocation.Default);

	}

	private BannerView bannerView;
	
	public void ShowAdmobADs(){
		
		if (!IsShowADs()) {
			return;
		}
		
		// The banner is created once and reused; each call only loads a new request into it.
		if (bannerView == null) {
			bannerView = new BannerView ("YOUR_ADMOB_BANNER_AD_UNIT_ID", AdSize.Banner, AdPosition.Bottom);
		}
		
		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();
		
		// Load the banner with the request.
		
		bannerView.LoadAd (request);
		
		bannerView.Show ();
	}
	
	public void FailToLoadAdmobADs(string msg){
		
		if (bannerView == null) {
			return;
		}
		
		Debug.Log ("FailToLoadAdmobADs: "+msg);
	
	}
	
	public void LoadedAdmobADs(){
		
		if (bannerView == null) {
			return;
		}
		
		Debug.Log ("LoadedAdmobADs");
		
	}
	
	public void OpenedAdmobADs(){
		
		if (bannerView == null) {
			return;
		}
		
	    Debug.Log ("OpenedAdmobADs");
	}
	
	
	public void isAdmobADsClosed(){
		
	}
	
	public void HideAdmobADs(){
		
		if (bannerView == null) {
			return;
		}
		
		bannerView.Hide ();

	}
	
	public bool IsShowADs(){
	
	  // GetInt returns 0 for a missing key, so ads stay off until InitADs has stored 1.
	  return PlayerPrefs.GetInt (GameData.ADKEY) == 1;
	}
	
	public void InitADs(){
		
		
		// Writes 1 only when the key is missing, so any value stored later, such as 0, keeps ads
		// off across launches.
		if (!PlayerPrefs.HasKey (GameData.ADKEY)) {
			
			PlayerPrefs.SetInt (GameData.ADKEY, 1);
			
		} 
		
	}

}

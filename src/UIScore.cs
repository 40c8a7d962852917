/*
 * Drives the score panel. Awake caches the time, score and diamond texts and the weapon and buy
 * buttons, then wires the buttons: the weapon button opens UIWeapon and hides itself, and the buy
 * button opens UIBuy. Each time the panel is enabled it re-shows the weapon button and reloads the
 * diamond count from PlayerPrefs. The public update methods write numbers into the cached texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScore : MonoBehaviour {

    private Text time;

    private Text scoreText;

    private Text score;

    private Text diaNum;

    private Button weaponBtn;

    private Button diaBuy;

    private GameObject diaObj;

    private void Awake()
    {
        time = transform.FindChild("ScorePic/Time").GetComponent<Text>();
        score = transform.FindChild("ScorePic/Score").GetComponent<Text>();
        diaNum = transform.FindChild("Dia/Text").GetComponent<Text>();

        weaponBtn = transform.FindChild("WeaponBtn").GetComponent<Button>();
        diaBuy = transform.FindChild("Dia/DiaBuy").GetComponent<Button>();
        diaObj = transform.FindChild("Dia").gameObject;
        // Init must run after the lookups because it adds listeners to the cached buttons.
        Init();
    }

    private void OnEnable()
    {
        weaponBtn.gameObject.SetActive(true);
        // Reloading on enable picks up diamond changes saved while the panel was inactive.
        UpdateDiaNum(PlayerPrefs.GetInt(GameData.DIAKEY));
    }

    #region UI 初始化和事件
    private void Init()
    {
        weaponBtn.onClick.AddListener(() => {
            UIManager.GetInstance().ShowUI("UIWeapon");
            ToggleWeapon(false);
        });
        diaBuy.onClick.AddListener(()=> {
            UIManager.GetInstance().ShowUI("UIBuy");
        });
        UpdateDiaNum(PlayerPrefs.GetInt(GameData.DIAKEY));

    }

    /// <summary>
    /// 更新武器的显示
    /// </summary>
    /// <param name="isShow"></param>
    public void ToggleWeapon(bool isShow)
    {
        // Returns quietly if called before Awake has cached the button.
        if (weaponBtn == null) {
            return;
        }
        weaponBtn.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// 隐藏钻石和武器
    /// </summary>
    /// <param name="isShow"></param>
    public void HideOther(bool isShow) {
        ToggleWeapon(isShow);
        // One flag shows or hides both the weapon button and the whole diamond group.
        diaObj.SetActive(isShow);
    }

    /// <summary>
    /// 更新时间
    /// </summary>
    /// <param name="timeNum"></param>
    public void UpdateTime(int timeNum)
    {
        time.text = timeNum.ToString();
    }
    /// <summary>
    /// 更新分数
    /// </summary>
    /// <param name="scoreNum"></param>
    public void UpdateScore(int scoreNum)
    {
        score.text = scoreNum.ToString();
    }
    /// <summary>
    /// 更新钻石
    /// </summary>
    /// <param name="diaN"></param>
    public void UpdateDiaNum(int diaN) {
        diaNum.text = diaN.ToString();
    }
    #endregion
}

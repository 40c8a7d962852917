/*
 * Offers four weapon buttons. Choosing one charges diamonds where needed, passes the index to the
 * GameWeapon, closes this panel and re-shows the score panel's weapon button.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWeapon : MonoBehaviour {

    public GameWeapon weapon;

    private Button[] weapons = new Button[4];

    private void Awake()
    {
        InitWeapons();
    }

    private void InitWeapons()
    {
        for (int i = 0; i < 4; i++) {
            // The lambda captures index, a fresh copy on each pass; the for variable i is shared
            // across passes, so capturing it would hand 4 to every button.
            int index = i;
            weapons[i] = transform.FindChild("Weapons/weapon/weapon" + (i+1)).GetComponent<Button>();
            weapons[i].onClick.AddListener(() => {
                WeaponChoose(index);
            });
        }
    }

    /// <summary>
    /// 切换武器
    /// </summary>
    /// <param name="index"></param>
    private void WeaponChoose(int index)
    {
        if (weapon == null) {
            return;
        }
        if (!DiaBuy(index))
        {
            return;
        }
        weapon.SetWeaponIndex(index);
        gameObject.SetActive(false);
        UIScore uiscore = UIManager.GetInstance().GetUIScore();
        if (uiscore != null) {
            uiscore.ToggleWeapon(true);
        }
    }

    /// <summary>
    /// 购买
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    private bool DiaBuy(int index) {
        // Index 0 is free and index n costs DIACOST[n-1], so index 1 costs DIACOST[0]; without
        // enough diamonds the buy screen opens, nothing is deducted and the choice is refused.
        if (index <= 0) {
            return true;
        }
        int diaNum = PlayerPrefs.GetInt(GameData.DIAKEY);
        if (diaNum < GameData.DIACOST[index-1]) {
            UIManager.GetInstance().ShowUI("UIBuy");
            return false;
        }
        diaNum -= GameData.DIACOST[index - 1];
        // The new balance is saved to PlayerPrefs before GameManager is told of it.
        PlayerPrefs.SetInt(GameData.DIAKEY, diaNum);
        GameManager.GetInstance().UpdateDia(diaNum);
        return true;
    }
}

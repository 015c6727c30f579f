using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stats of an owned hero: health, weapon and ammo levels out of 5, each with its upgrade price,
/// or "MAX".
/// </summary>
public class CharPanel_StateBox : MonoBehaviour
{
    const int MAX_STAT_LEVEL = 5;

    public Text txtHealth;
    public Text txtWeapon;
    public Text txtAmmo;
    public Text txtHealthPrice;
    public Text txtWeaponPrice;
    public Text txtAmmoPrice;

    public void UpdateCharStatus(int charId)
    {
        gameObject.SetActive(true);
        ShowStat(charId, 0, txtHealth, txtHealthPrice);
        ShowStat(charId, 1, txtWeapon, txtWeaponPrice);
        ShowStat(charId, 2, txtAmmo, txtAmmoPrice);
    }

    void ShowStat(int charId, int statType, Text txtLevel, Text txtPrice)
    {
        int level = GameUI.stat[charId, statType];
        txtLevel.text = level + "/" + MAX_STAT_LEVEL;
        txtPrice.text = level >= MAX_STAT_LEVEL ? "MAX" : GameUI.getUpgradePrice(charId, statType).ToString();
    }
}

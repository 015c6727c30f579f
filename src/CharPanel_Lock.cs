using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Panel for a hero the player does not own: its unlock price, and the time left of a trial.
/// </summary>
public class CharPanel_Lock : MonoBehaviour
{
    public Text txtPrice;
    public GameObject objTrial;
    public Text txtTrialTime;

    public void UpdateCharUnlock(int charId)
    {
        gameObject.SetActive(true);
        txtPrice.text = GameUI.getCharPrice(charId).ToString();

        long endTime;
        if (DataManager.charTrialsEndTime.TryGetValue(charId, out endTime))
        {
            // Trial end times are in milliseconds.
            long curTime = TimeManager.isSync ? TimeManager.serverTime : TimeManager.localTime;
            objTrial.SetActive(true);
            txtTrialTime.text = Utils.TimeFormat(System.Math.Max(0, endTime - curTime) / 1000, true);
        }
        else
        {
            objTrial.SetActive(false);
        }
    }
}

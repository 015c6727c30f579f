/*
 * Animates the coin counter when GameUI.myCoin changes. Each coin update event triggers one of
 * three coin animators in turn and restarts a 40-fixed-step wait, so rapid updates merge into one
 * display. After the wait, the net change since the last shown total appears as a signed delta,
 * and 0.3 seconds later the counter text counts towards the new total.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class CoinsAddAnimController : MonoBehaviour
{
    public Animator coinAnim1;
    public Animator coinAnim2;
    public Animator coinAnim3;

    public Animator coinDeltaAnim;

    public Text txt_coins;
    public Text txt_coinsDelta;


    int coinAnimState;
    
    int coinsDelta;
    /// <summary>
    /// The value the counter text currently shows, while m_lastCoin is the total at the last shown
    /// delta and serves as the base for the next one.
    /// </summary>
    int last_coinsCount;
    int countNum_coinsDelta;

    int finalCoins;
    int m_lastCoin;

    void Awake()
    {
        txt_coins.text = Utils.ShowIntFormat(GameUI.myCoin , 3);
        m_lastCoin = GameUI.myCoin;

        last_coinsCount = GameUI.myCoin;
        finalCoins = GameUI.myCoin;
        coinAnimState = 0;
        countNum_coinsDelta = 0;
    }

    void OnEnable()
    {
        EvtBase<EvtDelegate>.Register("EVT_COINS_UPDATE", UpdateCoin);
        // Deactivating stops the countdown; a delta still pending is counted down again.
        if (countNum_coinsDelta > 0)
            StartCoroutine("CoinDelta_Anim");
    }

    void OnDisable()
    {
        EvtBase<EvtDelegate>.Unregister("EVT_COINS_UPDATE", UpdateCoin);
    }


    public void UpdateCoin()
    {
        // Compared with the total at the last shown delta, not the previous event, so an event
        // that brings the total back to that value does nothing more.
        if ((GameUI.myCoin - m_lastCoin) == 0)
        {
            return;
        }

        if (countNum_coinsDelta <= 0)
            StartCoroutine("CoinDelta_Anim");
        coinAnimState++;
        // Cycles 1, 2, 3, 1 and so on, so successive updates use the three animators in rotation.
        if (coinAnimState >= 4)
            coinAnimState = 1;

        if (coinAnimState == 1)
        {
            coinAnim1.SetTrigger("CointxtTrigger");
            countNum_coinsDelta = 40;
        }
        else if (coinAnimState == 2)
        {
            coinAnim2.SetTrigger("CointxtTrigger");
            countNum_coinsDelta = 40;
        }
        else if (coinAnimState == 3)
        {
            coinAnim3.SetTrigger("CointxtTrigger");
            countNum_coinsDelta = 40;
        }
    }

    IEnumerator CoinDelta_Anim()
    {
        countNum_coinsDelta = 40;
        while (countNum_coinsDelta > 0)
        {
            countNum_coinsDelta--;
            yield return new WaitForFixedUpdate();
        }
        ShowCoinDelta();
        yield return new WaitForSeconds(0.3f);
        StartCoroutine("CoinShow_Anim");
    }

    public void ShowCoinDelta()
    {
        finalCoins = GameUI.myCoin;
        coinsDelta = finalCoins - m_lastCoin;
        if (coinsDelta > 0)
            txt_coinsDelta.text = "+" + coinsDelta;
        else
            txt_coinsDelta.text = string.Empty + coinsDelta;

        coinDeltaAnim.SetTrigger("txtCoinsDeltaTrigger");
        m_lastCoin = GameUI.myCoin;
    }

    IEnumerator CoinShow_Anim()
    {
        int countNum = 20;
        // Example: 1000 to 1050 gives 2.5, truncated to 2 per step, so 20 steps reach 1040 and the
        // final assignment snaps to 1050; a delta of 7 gives 0.35, raised to 1, and the loop stops
        // after 7 steps on reaching the target.
        float coinStep = (float)coinsDelta / countNum;
        if (coinsDelta > 0)
        {
            if (coinStep < 1)
                coinStep = 1.0f;
            while (countNum > 0 && last_coinsCount < finalCoins)
            {
                countNum--;
                last_coinsCount += (int)coinStep;

                updateCoinUI(last_coinsCount);
                yield return new WaitForSeconds(0.02f);
            }
        }
        else
        {
            if (coinStep > -1)
                coinStep = -1;
            while (countNum > 0 && last_coinsCount > finalCoins)
            {
                countNum--;
                last_coinsCount += (int)coinStep;

                updateCoinUI(last_coinsCount);
                yield return new WaitForSeconds(0.02f);
            }
        }

        last_coinsCount = finalCoins;
        updateCoinUI(finalCoins);
    }

    void updateCoinUI(int myCoin)
    {
        txt_coins.text = Utils.ShowIntFormat(myCoin, 3);
    }
}

/*
 * Shows a button until a given guide step is reached, then hides it for good. While still locked,
 * Update hides the button whenever a guide is running and shows it otherwise. The unlock check
 * runs on enable and again on each guide-step-finished event.
 */
using UnityEngine;

public class BtnLaunchFX : MonoBehaviour
{
    public GameObject btn;

    public int unLockChapterId;
    public int unLockGuideId;

    bool m_unLock;

    void OnEnable()
    {
        if (GuideManager.GetAllGuideFinish() || GuideManager.GetGuide(unLockChapterId) >= unLockGuideId)
        {
            // Turning the component off stops Update, and through OnDisable ends the event
            // subscription.
            enabled = false;

            m_unLock = true;

            btn.SetActive(false);
            return;
        }
        else
        {
            m_unLock = false;

            btn.SetActive(true);
        }


        // Reached only while locked; unlocked instances have already returned above.
        EvtBase<EvtDelegate<int, int>>.Register("EVT_GUIDE_STEP_FINISH", CheckFinishGuide);
    }

    void OnDisable()
    {
        EvtBase<EvtDelegate<int, int>>.Unregister("EVT_GUIDE_STEP_FINISH", CheckFinishGuide);
    }

    void Update()
    {
        if (!m_unLock)
        {
            if (GuideManager.guiding)
            {
                if (btn.activeSelf)
                {
                    btn.SetActive(false);
                }
            }
            else
            {
                if (!btn.activeSelf)
                {
                    btn.SetActive(true);
                }
            }
        }
    }



    void CheckFinishGuide(int chapterId, int guideId)
    {
        if (m_unLock)
        {
            return;
        }

        if (GuideManager.GetAllGuideFinish() || GuideManager.GetGuide(unLockChapterId) >= unLockGuideId)
        {
            enabled = false;

            btn.SetActive(false);

            m_unLock = true;
        }
    }
}

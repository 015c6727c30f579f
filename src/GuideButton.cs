using UnityEngine;

/// <summary>
/// 解锁按钮：根据引导中章节或章节配置判断解锁按钮是否可用。
/// </summary>
public class GuideButton : MonoBehaviour {

    public GameObject btn;
    /// <summary>
    /// 解锁依赖的引导章节ID
    /// </summary>
    public int unLockChapterId;
    /// <summary>
    /// 解锁依赖的引导ID
    /// </summary>
    public int unLockGuideId;
    [Tooltip("当前教学为符合条件的教学时，勾选是教学触发时显示，不勾选是教学结束后显示")]
    public bool checkCurGuide;
    private bool m_unLock;
    // Use this for initialization
    void Start ()
    {
	
	}

    void OnEnable()
    {
        // Already unlocked if all guides are done or this chapter's progress has reached
        // unLockGuideId. Turning the component off stops Update from hiding btn, and btn is shown
        // again in case Update hid it before.
        if (GuideManager.GetAllGuideFinish() || GuideManager.GetGuide(unLockChapterId) >= unLockGuideId)
        {//引导已完成
            enabled = false;
            btn.SetActive(true);
            m_unLock = true;
        }
        else
        {
            m_unLock = false;
        }

        if (m_unLock)
        {
            return;
        }
        // A step-start listener needs an exact chapter and guide match. A step-finish listener
        // re-checks progress with >=.
        if (checkCurGuide)
        {
            EvtBase<EvtDelegate<int, int>>.Register("EVT_GUIDE_STEP_START", CheckCurGuide);
        }
        else
        {
            EvtBase<EvtDelegate<int, int>>.Register("EVT_GUIDE_STEP_FINISH", CheckFinishGuide); 
        }
    }

    void OnDisable()
    {
        // This must mirror the branch in OnEnable. Changing checkCurGuide while enabled would
        // unregister the wrong event.
        if (checkCurGuide)
        {
            EvtBase<EvtDelegate<int, int>>.Unregister("EVT_GUIDE_STEP_START", CheckCurGuide);
        }
        else
        {
            EvtBase<EvtDelegate<int, int>>.Unregister("EVT_GUIDE_STEP_FINISH", CheckFinishGuide);
        }
    }
  

    void Update()
    {
        // While locked, btn is forced hidden every frame, overriding anything else that shows it.
        if (!m_unLock && btn.activeSelf == true)
        {
            btn.SetActive(false);
        }
    }

    void CheckFinishGuide(int chapterId, int guideId)
    {
        if (m_unLock)
        {
            return;
        }
        // The event arguments are ignored here; stored guide progress decides.
        if (GuideManager.GetAllGuideFinish() || GuideManager.GetGuide(unLockChapterId) >= unLockGuideId)
        {//引导已完成
            enabled = false;
            btn.SetActive(true);
            m_unLock = true;
        }
    }

    void CheckCurGuide(int chapterId, int guideId)
    {
        if (m_unLock)
        {
            return;
        }

        if (unLockChapterId == chapterId && guideId == unLockGuideId)
        {
            // Turning the component off runs OnDisable, which unregisters this handler, so the
            // unlock fires at most once.
            enabled = false;
            btn.SetActive(true);
            m_unLock = true;
        }
    }
}

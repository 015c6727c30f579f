/*
 * Resumes the box chapter at the step after GUIDEID_BOX_OPENWITHCOIN_CLICKBTN once that step is
 * the saved progress. Update waits while a guide runs, the menu is loading, an overlay is open or
 * a box is opening. The component disables itself after starting, or at enable if the chapter is
 * already done.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuideTrigger_Box : MonoBehaviour
{
    bool m_guideFlag = false;

    void OnEnable()
    {
        if (GuideManager.GetAllGuideFinish() || GuideManager.GetGuideFinish(GuideManager.Guide_Chapter.Chapter_Box))
        {
            this.enabled = false;
            this.gameObject.SetActive(false);
            m_guideFlag = true;
        }
        else
        {
            this.gameObject.SetActive(true);
        }
    }

    void Update()
    {
        if (m_guideFlag)
        {
            return;
        }
        if (GuideManager.guiding)
        {
            return;
        }
        if (GameUI.GetInstance().menuLoad.showFlag)
        {
            return;
        }
        if (GameUI.objOverlay != null)
        {
            return;
        }
        if (MenuController_Box.Instance.boxOpeningFlag)
        {
            return;
        }

        // Only saved progress of exactly 8 starts the chapter, which then resumes at step 9.
        if (GuideManager.GetGuide(GuideManager.Guide_Chapter.Chapter_Box) == GuideManager.GUIDEID_BOX_OPENWITHCOIN_CLICKBTN)
        {
            GuideManager.Instance.StartGuide(GuideManager.Guide_Chapter.Chapter_Box, GuideManager.GetGuide(GuideManager.Guide_Chapter.Chapter_Box));
            this.enabled = false;
            this.gameObject.SetActive(false);
            m_guideFlag = true;
        }
    }

}

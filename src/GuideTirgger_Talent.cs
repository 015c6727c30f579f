/*
 * Starts the box chapter once the multiplayer chapter is finished, resuming from the box chapter's
 * saved progress. Update polls each frame and waits while a guide runs, the menu is loading or an
 * overlay is open. After starting, or when the box chapter is already done at enable, the
 * component disables and hides itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuideTirgger_Talent : MonoBehaviour
{
    bool m_guideFlag = false;//引导已完成
    int m_checkChapter = GuideManager.Guide_Chapter.Chapter_Multi.GetHashCode();
    int m_curChapter = GuideManager.Guide_Chapter.Chapter_Box.GetHashCode();

    void OnEnable()
    {
        if (GuideManager.GetAllGuideFinish() || GuideManager.GetGuideFinish(m_curChapter))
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

        if (!GuideManager.GetGuideFinish(m_curChapter) && GuideManager.GetGuideFinish(m_checkChapter))
        {
            // StartGuide takes the number of steps already done, so saved progress 3 resumes at
            // step 4.
            GuideManager.Instance.StartGuide(m_curChapter, GuideManager.GetGuide(m_curChapter));
            this.enabled = false;
            this.gameObject.SetActive(false);
            m_guideFlag = true;
        }
    }

}

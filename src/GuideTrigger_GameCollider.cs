/*
 * A trigger volume that starts step guideId of chapter chapterId when the local player enters it.
 * While that step is pending, it stops the parent Pickup from triggering and listens for
 * step-finish events. When that exact step finishes, or all guides are done, it frees the pickup
 * and hides itself.
 */
using UnityEngine;

/// <summary>
/// 开始游戏：游戏引导：战斗规则-闪避-获得金币
/// 搜集金币：技能介绍
/// 彩蛋1 --- 介绍每日任务
/// 彩蛋2 ---任务刷新增加时间
/// 彩蛋3 ---完成任务得星引导
/// </summary>
public class GuideTrigger_GameCollider : MonoBehaviour {
    public int chapterId = 0;
    public int guideId = 0;


    private Pickup pickup;
	

    void OnEnable()
    {
        // guideId is 1-based, so saved progress equal to it means this step is already done.
        if (GuideManager.GetAllGuideFinish() || GuideManager.GetGuide(this.chapterId) >= this.guideId)
        {
            this.gameObject.SetActive(false);
        }
        else
        {
            this.gameObject.SetActive(true);
            //屏蔽pickup
            pickup = this.gameObject.GetComponentInParent<Pickup>();
            if(pickup != null)
            {
                pickup.canTrigger = false;
            }

            EvtBase<EvtDelegate<int, int>>.Register("EVT_GUIDE_STEP_FINISH", ActivePickup);
        }
    }

    void OnDisable()
    {
        EvtBase<EvtDelegate<int, int>>.Unregister("EVT_GUIDE_STEP_FINISH", ActivePickup);
    }

    void OnTriggerEnter(Collider other)
    {
        Player player = other.gameObject.GetComponentInParent<Player>();
        if (player != null && Player.GetMyPlayer() == player)
        {
            // StartGuide ignores this call while another step is running; guideId is passed on as
            // a 1-based id.
            GuideManager.Instance.StartGuideFromGuideID(this.chapterId, this.guideId);
        }
    }

    private void ActivePickup(int chapterID, int guideID)
    {
        if (GuideManager.GetAllGuideFinish() || (this.chapterId == chapterID && this.guideId == guideID))
        {
            if (pickup != null)
            {
                pickup.canTrigger = true;
                pickup = null;
            }
            EvtBase<EvtDelegate<int, int>>.Unregister("EVT_GUIDE_STEP_FINISH", ActivePickup);
            this.gameObject.SetActive(false);
        }
    }
}

/*
 * Shows one achievement row for a single achievement type: the entry whose id matches the saved
 * status, its description, progress text, reward, and a state of uncompleted, claimable or
 * claimed. Init stores the type and draws the row. Invoke_GetReward grants the reward, advances
 * and saves the status, broadcasts an update and redraws, so the row moves on to the next entry of
 * the same type.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementItem : MonoBehaviour 
{
	public Text txtDesc;
	public Text txtCurProgress;
	public Transform stateTrans;
	public ItemTypeUI itemTypeUI;

	TypeManager.AchievementType m_achievementType;
	AchievementData m_achievementData;
	int m_curCountProgress;
	/// <summary>
	/// 0 means uncompleted, 1 completed and claimable, 2 completed and claimed; each UpdateItem
	/// call sets it again.
	/// </summary>
	public int achievementState;

	public void Init(TypeManager.AchievementType achievementType)
	{
		m_achievementType = achievementType;
		UpdateItem();
	}

	public void UpdateItem()
	{
		//找出对应成就数据
		if(CsvDataManager.achievementDatasByType[m_achievementType].Count == 0)
		{
			Debug.Log("***achievementDatas not found : achievementType=" + m_achievementType);
			Destroy(gameObject);
			return;
		}

        // The status holds the id of the next unclaimed entry of this type; the progress is the
        // running count compared with that entry's target.
        int achievementCfgId = DataManager.achievementStatus[m_achievementType];
        int achievementCountValue = DataManager.achievementProgress[m_achievementType];

        m_achievementData = CsvDataManager.achievementDatasByType[m_achievementType].Find(o => o.achievementId == achievementCfgId);

        if(m_achievementData == null)//当前检测类型的成就全部完成
        {
			Debug.Log("***achievementDatas: this type of achievements has completed : achievementType=" + m_achievementType);
            // When the status points past the last entry, this falls back to the nearest lower id:
            // first status-1, then the loop tries status-2, status-3 and so on. The status
            // variable stays above the entry found, so the row shows as claimed once progress
            // reaches the target; e.g. status 6 with entries 1 to 5 finds entry 5 and keeps 6, and
            // 6 != 5 gives state 2.
            m_achievementData = CsvDataManager.achievementDatasByType[m_achievementType].Find(o => o.achievementId == achievementCfgId - 1);
            while (achievementCfgId >= 2 && m_achievementData == null)
            {
                m_achievementData = CsvDataManager.achievementDatasByType[m_achievementType].Find(o => o.achievementId == achievementCfgId - 2);
                achievementCfgId--;
            }
        }

        txtDesc.text = m_achievementData.desc;

        //如果当前进度显示文字是成就模板，显示当前计数的值
        txtCurProgress.text = m_achievementData.curProgressDesc;
        if (!string.IsNullOrEmpty(m_achievementData.curProgressDesc) && m_achievementData.curProgressDesc.Contains("{0}"))
        {
            txtCurProgress.text = string.Format(m_achievementData.curProgressDesc, achievementCountValue);
        }

        itemTypeUI.Show(m_achievementData.RewardType, m_achievementData.rewardTypeId, m_achievementData.rewardCount);

        int achievementCount = m_achievementData.achievementcount;

        
		//检查成就完成状态
		if (achievementCountValue < achievementCount)
        {
            //成就进度<当前成就需完成值：未完成
			stateTrans.SetOneChildActive("Uncomplete", true);
			achievementState = 0;
		}
        else if (achievementCfgId == m_achievementData.achievementId)
        {
            //成就进度>=当前成就需完成值 && achievementStatus（下一条没完成的成就）=当前成就ID ：完成，待领取奖励
            stateTrans.SetOneChildActive("btnGet", true);
			achievementState = 1;
		}
        else
        {
            //成就进度值>当前成就需完成值 && achievementStatus 已累加到了下一条没完成的成就 ：完成，已领取奖励
            stateTrans.SetOneChildActive("Achieved", true);
			achievementState = 2;
		}
	}

	public void Invoke_GetReward()
	{
		Common.PlayForcedSound("click");
		EventCollection.EventSend_Achievement(70, m_achievementData.id);
		//奖励
		DataManager.UpdateItems(m_achievementData.RewardType, m_achievementData.rewardCount, m_achievementData.rewardTypeId, true);
		//进度推进
		DataManager.achievementStatus[m_achievementType] = DataManager.achievementStatus[m_achievementType] + 1;
		PlayerPrefs.SetInt("DATA_ACHIEVEMENT" + (int)m_achievementType, DataManager.achievementStatus[m_achievementType]);
		PlayerPrefs.Save();
		Evt.Dispatch("EVT_ACHIEVEMENT_UPDATE");
		UpdateItem();
	}
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One stage where the shown pet's fragments drop, with its lock state on the current floor.
/// </summary>
public class FragmentGetWayItem : MonoBehaviour
{
	public Text txtStageNum;
	public Text txtStageName;
	public GameObject objLock;

	public void Init(StageData stageData)
	{
		txtStageNum.text = stageData.stageId.ToString();
		txtStageName.text = GameUI.getMapName(stageData.stageId);
		objLock.SetActive(stageData.stageId > GameUI.unlockedStage[GameUI.curFloorData.id]);
	}
}

/*
 * Shows one reward item: all children of root are hidden, the child named by the item type's
 * integer value is shown, pet and fragment items or character and trial items take sprite and name
 * from the CSV row matching typeId, and the optional count label is filled.
 */
using UnityEngine;
using UnityEngine.UI;
/*
   0 -无道具
   1-刺球道具
   2-碎片（可合成宠物）
   3-宠物
   4－人物
   5 - 时间限制的角色
   6 - 无限活力，解锁关卡限制
*/
public class ItemTypeUI : MonoBehaviour {

    public Transform root;
    public Text txtCount;

    public void Show(TypeManager.ItemType itemType, int typeId = 0, int count = 0)
    {
        root.SetAllChildInactive();
        // Child objects must be named by the numeric enum value, since the lookup uses the cast
        // integer as a string.
        Transform item = root.SetChildActive( ((int)itemType).ToString(), true);
        if (itemType == TypeManager.ItemType.Item_Fragment || itemType == TypeManager.ItemType.Item_pet)
        {
            PetData tmpPetData = CsvDataManager.petDatas.Find(o => o.id == typeId);
            item.GetComponent<Image>().sprite = Resources.Load<Sprite>(tmpPetData.uiImageFilePath);
            if (item.FindChild("name"))
                item.FindChild("name").gameObject.GetComponent<Text>().text = tmpPetData.nameDisplay;
        }
        if (itemType == TypeManager.ItemType.Item_char || itemType == TypeManager.ItemType.Item_charTrial)
        {
            CharData tmpCharData = CsvDataManager.charDatas.Find(o => o.charId == typeId);
            item.GetComponent<Image>().sprite = Resources.Load<Sprite>(tmpCharData.uiName);
            if (item.FindChild("name"))
                item.FindChild("name").gameObject.GetComponent<Text>().text = tmpCharData.name;
        }
        if (txtCount != null)
        {
            if (itemType == TypeManager.ItemType.Item_charTrial || itemType == TypeManager.ItemType.Item_energyNoCost)
            {
                // Trial characters and no-cost energy show hours at 24 per count, so a count of 3
                // reads "72h".
                txtCount.text = count * 24 + "h";
            }
            else
            {
                txtCount.text = count.ToString();
            }
        }
    }
    public void Show(int itemTypeIndex, int typeId = 0, int count = 0)
    {
        TypeManager.ItemType itemType = (TypeManager.ItemType)itemTypeIndex;
        Show(itemType, typeId, count);
    }

}

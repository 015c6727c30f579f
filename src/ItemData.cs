/// <summary>
/// One reward entry. PopupInfo_reward reads typeId as a pet id when itemType is Item_Fragment.
/// </summary>
public class ItemData
{
	public TypeManager.ItemType itemType;

	public int typeId;

	public int itemAmount;
}

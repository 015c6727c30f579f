/*
 * Serializable data for one advert reward: item type and id, count, and probability, stored by
 * Unity.
 */
using UnityEngine;

[System.Serializable]
public class AdvertRewardData
{
    [SerializeField]
    public TypeManager.ItemType rewardType;
    [SerializeField]
    public int typeId;
    [SerializeField]
    public int rewardCount;
    [SerializeField]
    public float probability;


}

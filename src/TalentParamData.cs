using UnityEngine;

/// <summary>
/// One param a talent level gives: which stat and how much.
/// </summary>
public class TalentParamData
{
    public TypeManager.paramType paramType;
    public float paramValue;
}

using UnityEngine;
using System.Collections.Generic;
using CsvGameData;

/// <summary>
/// One row of the talent table: one level of one talent, levels running from 0. costTalent is the
/// price of reaching this level. talentParamsStr holds "type:value" pairs separated by '|', which
/// CsvDataManager turns into talenParams after loading.
/// </summary>
public class TalentData : CsvBase
{
    public int talentID;
    public int talentLevel;
    public int costTalent;
    public int unLockPlayerLevel;
    public int requireTalentAssigned;
    public string nameLanguageKey;
    public string descLanguageKey;
    public string uiImgFilePath;
    public bool paramValuePercentFormat;
    public string talentParamsStr;

    public List<TalentParamData> talenParams;
}

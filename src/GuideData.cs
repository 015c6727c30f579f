using UnityEngine;
using CsvGameData;

/// <summary>
/// One row of the guide table: step guideId (1..n) of chapter chapterId (a
/// GuideManager.Guide_Chapter number), shown in game state gameState.
/// </summary>
public class GuideData : CsvBase
{
    public int id;
    public int chapterId;
    public int guideId;
    public int gameState;
    public int triggerType;
    public int unlockStageId;
    public int unlockStageIdOperation;
    public int unlockPlayerLevel;
    public int checkGuideFinishedChapterId;
    public int checkGuideFinishedGuideId;
    public bool ignorePreGuide;
    public float delayTime;
    public string guideDesc;
    public string guideDescType;
    public string targetUIName;
    public bool maskTargetUI;
    public bool ShowArrow;
    public bool arrowPosIsTarget;
    public float arrowPosX;
    public float arrowPosY;
    public bool pauseGame;
    public bool touchScreenSkipGuide;
    public bool canSkipToFinish;

    public TypeManager.GuideTriggerType TriggerType
    {
        get
        {
            return (TypeManager.GuideTriggerType)triggerType;
        }
    }
}

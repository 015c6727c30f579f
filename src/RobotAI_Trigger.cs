using UnityEngine;

/// <summary>
/// Steers the bot: for each tracked enemy coming toward it (its attackDir set), a move of
/// m_moveAbs on each axis in that direction, away from the enemy, goes to RobotAI.SetTargetPos.
/// </summary>
public class RobotAI_Trigger : MonoBehaviour
{
    public float m_moveAbs = 10f;

    void Update()
    {
        RobotAI robotAI = GetComponentInParent<RobotAI>();
        foreach (EnemyDetectInfo info in robotAI.robotAI_detect.enmeyDetects.Values)
        {
            if (info.attackDir != EnemyDetectInfo.DirDesc.dir_None)
            {
                robotAI.SetTargetPos(RobotAI.GetPosInDirWithAbs(info.attackDir, m_moveAbs, m_moveAbs));
            }
        }
    }
}

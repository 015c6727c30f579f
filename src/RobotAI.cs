using UnityEngine;
using System;

/// <summary>
/// Drives a robot-controlled Player. Each frame it sits on the player, applies one queued movement
/// from SetTargetPos, and earns a super charge every m_weaponDeltaTime seconds. A charge is spent
/// when five or more enemies are detected. The static helpers map vectors to and from the four
/// quadrants of EnemyDetectInfo.DirDesc.
/// </summary>
public class RobotAI : MonoBehaviour//控制Robot行为
{
    public float m_weaponDeltaTime = 10f;

    public RobotAI_Detect robotAI_detect;
    public RobotAI_Trigger robotAI_trigger;

    public Player targetPlayer;
    public Vector3? targetPlayer_targetPos;
    public Vector3 m_playerTargetPosCount;
    private float m_weaponDeltaTimeTemp = 0;

    /// <summary>
    /// Super charges earned but not yet spent; reset on enable, while the timer is not.
    /// </summary>
    private int weaponCount = 0;

    void OnEnable()
    {
        weaponCount = 0;
    }

    void Update()
    {
        if (targetPlayer == null)
        {
            if (RobotGameManager.robotPlayer != null)
            {
                targetPlayer = RobotGameManager.robotPlayer as Player;
            }
            // The frame the player is acquired does nothing else.
            return;
        }
        if (!RobotGameManager.ControlFlag)
        {
            return;
        }

        // Anything measured from this transform is measured from the player.
        this.transform.position = targetPlayer.transform.position;

        //移动控制
        if (targetPlayer_targetPos != null)
        {
            targetPlayer.dragVel.x = targetPlayer_targetPos.Value.x;
            targetPlayer.dragVel.y = targetPlayer_targetPos.Value.y;
            // Consumed once, so each SetTargetPos moves the player for one Update.
            targetPlayer_targetPos = null;
            if (targetPlayer.colliderBorder)
            {
                targetPlayer.colliderBorder = false;
            }
        }


        if (m_weaponDeltaTimeTemp < m_weaponDeltaTime)
        {
            m_weaponDeltaTimeTemp += Time.deltaTime;

            if (m_weaponDeltaTimeTemp >= m_weaponDeltaTime)
            {
                m_weaponDeltaTimeTemp = 0;
                // Charges build up while fewer than five enemies are detected, and at most one is
                // spent per frame.
                weaponCount++;
            }
        }


        //Super攻击
        if (weaponCount > 0 && this.robotAI_detect.enmeyDetects.Count >= 5)
        {
            weaponCount--;

            targetPlayer.doSuper();
            Common.GetInstance().sendSuper(targetPlayer.objectID);
        }
    }

    public static bool IsPosInDir(EnemyDetectInfo.DirDesc dir, Vector3 pos)
    {
        return GetDir(pos) == dir;
    }
    /// <summary>
    /// Boundaries: (0,2) is rightUp, (-2,0) leftUp, (0,-2) leftDown, and (2,0) and the origin
    /// rightDown. z is ignored, and dir_None is never returned.
    /// </summary>
    public static EnemyDetectInfo.DirDesc GetDir(Vector3 pos)
    {
        if (pos.x >= 0 && pos.y > 0)
        {
            return EnemyDetectInfo.DirDesc.dir_rightUp;
        }
        else if (pos.x < 0 && pos.y >= 0)
        {
            return EnemyDetectInfo.DirDesc.dir_leftUp;
        }
        else if (pos.x <= 0 && pos.y < 0)
        {
            return EnemyDetectInfo.DirDesc.dir_leftDown;
        }
        else
        {
            return EnemyDetectInfo.DirDesc.dir_rightDown;
        }
    }

    /// <summary>
    /// Applies the quadrant's signs to the absolute values, e.g. leftDown with 2 and 3 gives
    /// (-2,-3,0); dir_None gives the positive vector.
    /// </summary>
    public static Vector3 GetPosInDirWithAbs(EnemyDetectInfo.DirDesc dir, float absX, float absY, float absZ = 0)
    {
        if (dir == EnemyDetectInfo.DirDesc.dir_rightUp)
        {
            return new Vector3(absX, absY, absZ);
        }
        else if (dir == EnemyDetectInfo.DirDesc.dir_leftUp)
        {
            return new Vector3(-absX, absY, absZ);
        }
        else if (dir == EnemyDetectInfo.DirDesc.dir_leftDown)
        {
            return new Vector3(-absX, -absY, absZ);
        }
        else if (dir == EnemyDetectInfo.DirDesc.dir_rightDown)
        {
            return new Vector3(absX, -absY, absZ);
        }
        else
        {
            return new Vector3(absX, absY, absZ);
        }
    }

    /// <summary>
    /// targetPos is an offset, not a world position, since its length is measured from zero.
    /// </summary>
    public void SetTargetPos(Vector3 targetPos)
    {
        Vector3 replacementPos = targetPos;

        Ray ray = new Ray(this.transform.position, targetPos * 10);
        RaycastHit hit;
        // Casts along targetPos out to four times its length.
        if (Physics.Raycast(ray, out hit, Vector3.Distance(Vector3.zero, targetPos) * 4))
        {
            if (hit.collider.gameObject.name.StartsWith("wall"))
            {
                // Points away from the hit, scaled by 0.7.
                replacementPos = (this.transform.position - hit.point) * 0.7f;
            }
            else if (hit.collider.gameObject != null)
            {
                GameObj colObj = hit.collider.gameObject.GetComponentInParent<GameObj>();
                if (colObj != null && colObj.teamID != 1)
                {
                    replacementPos = (this.transform.position - hit.point) * 0.7f;
                }
            }
        }

        // The shorter of the two wins. For a target of (2,0,0) with a hit 1 unit ahead, the
        // replacement (-0.7,0,0) is used; with a hit 5 units ahead it would be (-3.5,0,0), so the
        // original stays.
        if (Vector3.Distance(Vector3.zero, replacementPos) < Vector3.Distance(Vector3.zero, targetPos))
        {
            targetPlayer_targetPos = replacementPos;
        }
        else
        {
            targetPlayer_targetPos = targetPos;
        }
    }
}

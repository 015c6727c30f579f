/*
 * Every 0.05 s this samples one detected object's position. From each sample it derives how far
 * the object moved, which quadrant the object sits in relative to this transform, and, when the
 * object heads toward this transform, the quadrant it is heading into. Init must run before the
 * first Update.
 */
using UnityEngine;

public class EnemyDetectInfo : MonoBehaviour
{
    public enum DirDesc//目标在玩家位置的哪一个象限
    {
        dir_None,
        dir_rightUp,
        dir_leftUp,
        dir_leftDown,
        dir_rightDown
    }

    public GameObj obj;
    private Vector3? m_targetPos_first;
    private Vector3? m_targetPos_second;

    /// <summary>
    /// Sampling interval in seconds, so moveDir is the displacement over about this span and not a
    /// per-second velocity.
    /// </summary>
    private float m_posDeltaTime = 0.05f;
    private float m_posDeltaTimeTemp = 0;

    private Vector3? m_moveDir;

    public EnemyDetectInfo.DirDesc attackDir;
    public EnemyDetectInfo.DirDesc posDir;//目标相对于Robot的象限位置

    private RobotAI_Detect m_robotAI_detect;
    private string m_objectID;

    /// <summary>
    /// Null until the first sample completes.
    /// </summary>
    public Vector3? moveDir
    {
        get
        {
            return m_moveDir;
        }
    }

    public void Init(RobotAI_Detect robotAI_detect, GameObj obj)
    {
        m_robotAI_detect = robotAI_detect;
        this.obj = obj;
        m_objectID = obj.objectID;
        m_targetPos_first = obj.transform.position;
        attackDir = EnemyDetectInfo.DirDesc.dir_None;
    }

    void Update()
    {
        if (this.obj == null || !this.obj.gameObject.activeSelf)
        {
            // Removal and self-destruction happen only while the key is present; otherwise the
            // component stays and returns here every frame.
            if (m_robotAI_detect.enmeyDetects.ContainsKey(m_objectID))
            {
                m_robotAI_detect.enmeyDetects.Remove(m_objectID);
                Object.Destroy(this);
            }
            return;
        }

        if (m_posDeltaTimeTemp < m_posDeltaTime)
        {
            m_posDeltaTimeTemp += Time.deltaTime;
            if (m_posDeltaTimeTemp >= m_posDeltaTime)
            {
                //移动方向
                m_targetPos_second = obj.transform.position;
                m_moveDir = m_targetPos_second - m_targetPos_first;

                m_targetPos_first = m_targetPos_second;
                m_targetPos_second = null;

                // Reset to zero instead of subtracting the interval, so a frame's overshoot is
                // dropped.
                m_posDeltaTimeTemp = 0;

                //位置象限
                posDir = RobotAI.GetDir(obj.transform.position - this.transform.position);

                //攻击方向
                Vector3 dPos = this.transform.position - obj.transform.position;
                // Matching x and y signs mean the object moves toward this transform. For example,
                // with this at the origin and the object at (3,2) moving (-0.1,-0.05), dPos is
                // (-3,-2), so attackDir becomes dir_leftDown. Mathf.Sign(0) is 1, so a zero
                // component counts as positive.
                if (Mathf.Sign(dPos.x) == Mathf.Sign(m_moveDir.Value.x) && Mathf.Sign(dPos.y) == Mathf.Sign(m_moveDir.Value.y))
                {
                    attackDir = RobotAI.GetDir(dPos);
                }
                else
                {
                    attackDir = EnemyDetectInfo.DirDesc.dir_None;
                }
            }
        }
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The bot's sensing area. Each enemy that enters it is tracked by an EnemyDetectInfo on this
/// object, keyed by the enemy's objectID, until it leaves.
/// </summary>
public class RobotAI_Detect : MonoBehaviour
{
    public Dictionary<string, EnemyDetectInfo> enmeyDetects = new Dictionary<string, EnemyDetectInfo>();

    void OnTriggerEnter(Collider col)
    {
        Enemy enemy = col.gameObject.GetComponentInParent<Enemy>();
        if (enemy != null && !enmeyDetects.ContainsKey(enemy.objectID))
        {
            EnemyDetectInfo info = gameObject.AddComponent<EnemyDetectInfo>();
            info.Init(this, enemy);
            enmeyDetects.Add(enemy.objectID, info);
        }
    }

    void OnTriggerExit(Collider col)
    {
        Enemy enemy = col.gameObject.GetComponentInParent<Enemy>();
        EnemyDetectInfo info;
        if (enemy != null && enmeyDetects.TryGetValue(enemy.objectID, out info))
        {
            enmeyDetects.Remove(enemy.objectID);
            Object.Destroy(info);
        }
    }
}

using UnityEngine;

/// <summary>
/// Marks the bot's trigger object that RobotAI holds; it carries no behaviour of its own.
/// </summary>
public class RobotAI_Trigger : MonoBehaviour
{
}

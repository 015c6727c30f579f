// Stand-in for PUN classic's Extensions.cs helper GameObjectExtensions (Photon Unity Networking, global namespace).
using UnityEngine;

public static class GameObjectExtensions
{
    public static bool GetActive(this GameObject target)
    {
        return target.activeInHierarchy;
    }
}

/*
 * Plays a forced sound through Common only while playCount stays above zero.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour
{
    public int playCount = 1;

    public void PlayForcedSound(string fileName) {
        if(playCount <= 0) return;
        playCount --;
        Common.PlayForcedSound(fileName);
    }
}

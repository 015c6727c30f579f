/*
 * Plays the click sound and returns GameUI to the state recorded in GameUI.lastState.
 */
using UnityEngine;

public class ReturnLastMenuButton : MonoBehaviour {
	
	public void Invoke_Click()
	{
		Common.PlayForcedSound("click");
		GameUI.setState(GameUI.lastState);
	}
}

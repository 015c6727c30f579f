using UnityEngine;
using UnityEngine.UI;

public class DebugButton : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{
		// Read once at Start, so changing GameUI.debugFlag later neither shows nor hides it.
		this.gameObject.SetActive(GameUI.debugFlag);
	}

}

/*
 * Base for modal popups. Show activates the root, records it as the overlay, and moves focus to
 * the default control, saving the previous control for Hide to restore.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup : MonoBehaviour
{
	public UnityEngine.UI.Selectable defaultSelBtn;
	public bool closeByBackFlag{
		get{ 
			return m_closeByBackFlag;
		}
		set{
			m_closeByBackFlag = value;
		}
	}
	public GameObject popupRoot;
	private bool m_closeByBackFlag = true;

	public virtual void Show(){
		popupRoot.SetActive(true);
		GameUI.objOverlay = popupRoot;
		// This is a single saved slot, so a popup opened over another one overwrites it.
		GameUI.backSelectedButton = GameUI.selectedButton;
		GameUI.selectedButton = defaultSelBtn;
		if (GameUI.selectedButton) {
			GameUI.focusSelectedButton ();
		}
		GameUI.blockButtonCount = 10;
	}

	public virtual void Hide(){
		popupRoot.SetActive(false);
		GameUI.objOverlay = null;
		GameUI.selectedButton = GameUI.backSelectedButton ;
		GameUI.focusSelectedButton ();
		GameUI.blockButtonCount = 10;
	}
}

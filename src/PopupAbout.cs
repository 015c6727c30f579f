/*
 * Shows the About popup through a static Instance. After the base popup opens, Show fills the text
 * from AndroidInfo's AboutMsg, and OK closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupAbout : Popup {

	static PopupAbout _instance;  
	public static PopupAbout Instance {  
		get {  
			return _instance;
		}
	}
	public Text txtContent;
	void Start ()
	{
		// Instance stays null until Start has run.
		_instance = this;
	}

	public override void Show(){
		base.Show ();
		txtContent.text = AndroidInfo.instance.AboutMsg;
	}

	public override void Hide(){
		base.Hide ();
	}

	public void Invoke_OK(){		
		Common.PlayForcedSound ("click");
		this.Hide();
	}
}

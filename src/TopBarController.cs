/*
 * Runs the top bar, which shows respawns, continues, coins and energy, with a refill or
 * free-energy countdown. Show registers for update events and fills the bar, while Hide
 * unregisters and hides it. The currency buttons open the shop, or PopupQQ when purchases are
 * hidden, and leaving the multiplayer lobby for the shop first disconnects from Photon.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopBarController : MonoBehaviour
{
	
	

	public GameObject root;
	public Text txtEnergy;
	public Text txtRespawn;
	public Text txtHeart;
	public Text txtCoin;
	public Text txtEnergyTime;
	public GameObject energyNoCostObj;
	public Button btnEnergy;

	static TopBarController _instance;
	/// <summary>
	/// If read before Awake, it logs a message and still returns null.
	/// </summary>
	public static TopBarController Instance 
	{ 
		get{
			if(_instance == null){
				Debug.Log("还未生成TopBar--");
			}
			return _instance;
		}

	}
	/// <summary>
	/// Makes Show do nothing when called twice, so handlers are not registered twice. Hide does not
	/// check this flag.
	/// </summary>
	private bool showFlag;
	void Awake ()
	{
		_instance = this;
		showFlag = false;
	}

	public void OnEnable ()
	{
		
	}

	public void OnDisable ()
	{
		
	}

	/// <summary>
	/// Respawn, continue and coin events all re-run this method, which also refreshes both energy
	/// displays.
	/// </summary>
	public void Init ()
	{
		txtRespawn.text = Utils.ShowIntFormat (GameUI.myRespawn);
		txtHeart.text = Utils.ShowIntFormat (GameUI.myContinue);
		txtCoin.text = Utils.ShowIntFormat (GameUI.myCoin);
		UpdateEnergyUI ();
		UpdateEnergyTimeUI ();
	}

	public void UpdateEnergyUI ()
	{
		// When energy is spent, it shows current/max, such as "3/5", and enables the energy
		// button. Otherwise it shows the no-cost marker and disables the button.
		if (DataManager.EnergyCost ()) {
			txtEnergy.text = GameUI.myEnergy + "/" + GameUI.maxEnergy;
			txtEnergy.gameObject.SetActive (true);
			energyNoCostObj.SetActive (false);
			btnEnergy.interactable = true;
		} else {
			txtEnergy.gameObject.SetActive (false);
			energyNoCostObj.SetActive (true);
			btnEnergy.interactable = false;
		}

	}

	public void UpdateEnergyTimeUI ()
	{
		if (DataManager.EnergyCost ()) {
			txtEnergyTime.gameObject.SetActive (true);
			long second = TimeManager.GetCountDown_AutoGetEnergy ();
			// A countdown of zero or less means energy is full, so a fixed full-energy text is
			// shown.
			if (second > 0) {
				// The countdown is read again for display, so it can differ slightly from the
				// value just checked.
				txtEnergyTime.text = string.Format ("<color=#ffffff>{0}</color>" ,Utils.TimeFormat (TimeManager.GetCountDown_AutoGetEnergy (),false));
			} else {
				txtEnergyTime.text = "体力已满";
			}

		} else {
			// In free-energy mode, a green countdown appears only when the free period is limited
			// (days above 0 and not permanent). The timer is hidden otherwise.
			if ((GameUI.energyUnCostDay > 0) && !GameUI.energyUnCostAlways) {
				txtEnergyTime.gameObject.SetActive (true);
				long second = TimeManager.GetCountDown_EnergyNoCost ();
				if (second > 0) {
					txtEnergyTime.text = string.Format ("<color=#00ff00>{0}</color>" ,Utils.TimeFormat (TimeManager.GetCountDown_EnergyNoCost (),false));
				} else {
					// When the free period has run out, the timer stays visible but empty.
					txtEnergyTime.text = string.Empty;
				}
			} else {
				txtEnergyTime.gameObject.SetActive (false);
			}
		}


	}

	public void Show ()
	{
		
		if (showFlag)
			return;
		// The handlers are registered before Init, so later updates refresh the text the first
		// fill sets.
		EvtBase<EvtDelegate>.Register ("EVT_ENERGY_TIME_UPDATE", new EvtDelegate (UpdateEnergyTimeUI));
		EvtBase<EvtDelegate>.Register ("EVT_ENERGY_UPDATE", new EvtDelegate (UpdateEnergyUI));
		EvtBase<EvtDelegate>.Register ("EVT_RESPAWN_UPDATE", new EvtDelegate (Init));
		EvtBase<EvtDelegate>.Register ("EVT_CONTINUE_UPDATE", new EvtDelegate (Init));
		EvtBase<EvtDelegate>.Register ("EVT_COINS_UPDATE", new EvtDelegate (Init));
		root.SetActive (true);
		Init ();
		showFlag = true;
	}

	public void Hide ()
	{
		EvtBase<EvtDelegate>.Unregister ("EVT_ENERGY_TIME_UPDATE", new EvtDelegate (UpdateEnergyTimeUI));
		EvtBase<EvtDelegate>.Unregister ("EVT_ENERGY_UPDATE", new EvtDelegate (UpdateEnergyUI));
		EvtBase<EvtDelegate>.Unregister ("EVT_RESPAWN_UPDATE", new EvtDelegate (Init));
		EvtBase<EvtDelegate>.Unregister ("EVT_CONTINUE_UPDATE", new EvtDelegate (Init));
		EvtBase<EvtDelegate>.Unregister ("EVT_COINS_UPDATE", new EvtDelegate (Init));
		root.SetActive (false);
		showFlag = false;
	}


	public void Invoke_Energy ()
	{
		Common.PlayForcedSound ("click");
		PopupPurchase_Energy.Instance.Show();
	}


	/// <summary>
	/// The continue and respawn buttons both open shop page 2, and the coin button opens page 3.
	/// </summary>
	public void Invoke_Cointinue ()
	{
		Common.PlayForcedSound ("click");
		// When purchases are hidden, PopupQQ opens and the shop is never entered.
		if (GameUI.Ins.hidePurchase) {
			PopupQQ.Instance.Show (null);
			return;
		}
		GameUI.storePage = 2;
		// Only when in multiplayer and the shop returns to the lobby does this disconnect from
		// Photon before entering the shop.
		if(GameUI.isMulti && UICanvases.shopBackUI == GameUI.ST_LOBBY){
			PhotonMenu.getInstance().Disconnect ();
		}
		GameUI.setState(GameUI.ST_SHOP);
	}

	public void Invoke_Respawn ()
	{
		Common.PlayForcedSound ("click");
		if (GameUI.Ins.hidePurchase) {
			PopupQQ.Instance.Show (null);
			return;
		}
		GameUI.storePage = 2;
		if(GameUI.isMulti && UICanvases.shopBackUI == GameUI.ST_LOBBY){
			PhotonMenu.getInstance().Disconnect ();
		}
		GameUI.setState(GameUI.ST_SHOP);
	}

	public void Invoke_Coin ()
	{
		Common.PlayForcedSound ("click");
		if (GameUI.Ins.hidePurchase) {
			PopupQQ.Instance.Show (null);
			return;
		}
		GameUI.storePage = 3;
		Debug.Log("~~~~~~~~~~~~~~~~~~~~~Invoke_Coin   UICanvases.shopBackUI="+UICanvases.shopBackUI);
		if(GameUI.isMulti && UICanvases.shopBackUI == GameUI.ST_LOBBY){
			PhotonMenu.getInstance().Disconnect ();
		}
		GameUI.setState(GameUI.ST_SHOP);
	}

}

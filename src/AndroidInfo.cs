/*
 * Bridges the Unity game to a Java helper class on Android through JNI, calling Java methods by
 * name. Nearly every member first checks GameUI.exportProFlag, and when it is false returns a
 * local default or simulated result instead of reaching Java, so the game still runs without the
 * native side. Purchases and code redemption pass this GameObject's name and a callback method
 * name to Java; the matching public callback methods below forward each result to PurchaseManager.
 */
using UnityEngine;

public class AndroidInfo : MonoBehaviour {

	private static AndroidInfo m_instance;

	/// <summary>
	/// Reuses the cached instance, otherwise takes the component from a GameObject named
	/// "AndroidInfo", otherwise creates that object. If a found object has no AndroidInfo
	/// component, GetComponent yields null, so the lookup repeats on the next access.
	/// </summary>
	public static AndroidInfo instance{
		get{
			if (m_instance == null){
				GameObject go = GameObject.Find("AndroidInfo");
				if (go == null)
				{
					go = new GameObject();
					go.name = "AndroidInfo";
					m_instance = go.AddComponent<AndroidInfo>();
				}else{
					m_instance = go.GetComponent<AndroidInfo>();
				}
			}
			return m_instance;
		}
	}

	/// <summary>
	/// Only the first instance to wake is cached, so a scene-placed object becomes the singleton
	/// unless the accessor already created one.
	/// </summary>
	void Awake(){
		if(m_instance == null)
			m_instance = this;
	}


	//android工具类，类名和方法根据jni中的类和方法配置
	private static string m_packageName = "com.csharp.message.MUtils";
	/// <summary>
	/// These strings are Java method names resolved by JNI at call time, so each must match the
	/// Java side exactly, including spelling and case.
	/// </summary>
	private static string m_getObjFunname = "getInstance";
	private static string m_fun_showMoreGame = "showMoreGameBtn";
	private static string m_fun_onClickMoreGame = "moreGameMsg";
	private static string m_fun_aboutGameMsg = "aboutGameMsg";
	private static string m_fun_onClickQuitGame = "quitMsg";
	private static string m_fun_quitGameFlag = "quiGameFlag";
	private static string m_fun_showAbout = "showAboutBtn";
	private static string m_fun_eventCollection_level = "setLevelState";
	private static string m_fun_eventCollection_custom = "sendEvent";
	private static string m_fun_eventCollection_playerLevel = "sendPlayerLevel";
	private static string m_fun_pay = "pay";
	private static string m_fun_redeemCode = "newRequestExchangeCode";
	private static string m_fun_showNewGiftBtn = "showNewGiftBtn";
	private static string m_fun_getBlur = "getTanChuangState";
	private static string m_fun_showGetText = "showGetText";
	private static string m_fun_showAlpha = "showAlpha";
	private static string m_fun_TVFlag = "getTVFlag";
	private static string m_fun_DebugFlag = "getDebugFlag";
	private static string m_fun_GiftPopupFlag = "getGiftPopupFlag";
	private static string m_fun_CopyTextToClipboard = "copyTextToClipboard";
	private static string m_fun_ChapingAdvertFlag = "chaPingAdvertFlag";
	private static string m_fun_VedioAdvertFlag = "videoAdvertFlag";
	private static string m_fun_ShowBanner = "showBanner";
	private static string m_fun_HideBanner = "hideBanner";
	private static string m_fun_ShowChaping = "showChaPing";
	private static string m_fun_ShowVedioAdvert = "ShowVideoAdvert";

	/// <summary>
	/// Nothing is cached here: every read builds a new AndroidJavaClass and calls the static
	/// getInstance again, so each property or method below does a fresh JNI lookup.
	/// </summary>
	AndroidJavaObject AndroidIns
	{
		get {
			AndroidJavaClass jActClass = new AndroidJavaClass(m_packageName);
			AndroidJavaObject jActInstance = jActClass.CallStatic<AndroidJavaObject>(m_getObjFunname);

			return jActInstance;
		}
	}

	public bool Show_MoreGameBtn
	{
		get{
			if(!GameUI.exportProFlag){
				return false;
			}
			return AndroidIns.Call<bool>(m_fun_showMoreGame);
		}
	}

	public bool Show_AboutBtn
	{
		get{
			if(!GameUI.exportProFlag){
				return false;
			}
			return AndroidIns.Call<bool>(m_fun_showAbout);
		}
	}

	public string AboutMsg
	{
		get{
			// The default text is assembled before the flag check but returned only when
			// exportProFlag is false; otherwise Java supplies the text.
			string defaultMsg ="应用名称：卡通射手2\n";
			defaultMsg +="应用类型：游戏\n";
			defaultMsg +="\t版本号：1.0.0\n";
			defaultMsg +="公司名称：示例游戏工作室\n";
			defaultMsg +="客服电话：0000-00000000\n";
			defaultMsg +="本游戏免责声明：\n";
			defaultMsg +="本游戏版权归示例游戏工作室所有，游戏\n";
			defaultMsg +="中的文字、图片等内容均为游戏版权所有者的个人态度或\n";
			defaultMsg +="立场，炫彩互动（中国电信）对此不承担任何法律责任。";

			if(!GameUI.exportProFlag){
				return defaultMsg;
			}

			return AndroidIns.Call<string>(m_fun_aboutGameMsg);
		}
	}

	public bool QuiGameFlag
	{
		get{
			if(!GameUI.exportProFlag){
				return false;
			}
			return AndroidIns.Call<bool>(m_fun_quitGameFlag);
		}
	}

	public bool ChapingAdvertFlag
	{
		get{
			if(!GameUI.exportProFlag){
				return false;
			}
			return AndroidIns.Call<bool>(m_fun_ChapingAdvertFlag);
		}
	}
	public bool VedioAdvertFlag
	{
		get{
			if(!GameUI.exportProFlag){
				return false;
			}
			return AndroidIns.Call<bool>(m_fun_VedioAdvertFlag);
		}
	}

	public void ShowBanner()
	{
		// ChapingAdvertFlag itself returns false when exportProFlag is false, so without the
		// native side this method returns here; HideBanner and ShowChaping follow the same
		// pattern.
		if (!ChapingAdvertFlag)
		{
			return;
		}

		if (!GameUI.exportProFlag)
		{
			return;
		}

		AndroidIns.Call(m_fun_ShowBanner);
	}

	public void HideBanner()
	{
		if (!ChapingAdvertFlag)
		{
			return;
		}
		
		if (!GameUI.exportProFlag)
		{
			return;
		}
		
		AndroidIns.Call(m_fun_HideBanner);
	}

	public void ShowChaping()
	{
		if (!ChapingAdvertFlag)
		{
			return;
		}
		
		if (!GameUI.exportProFlag)
		{
			return;
		}
		
		AndroidIns.Call(m_fun_ShowChaping);
	}

	public bool TVFlag
	{
		get{
			if(!GameUI.exportProFlag){
				return false;
			}
			return AndroidIns.Call<bool>(m_fun_TVFlag);
		}
	}

	public bool DebugFlag
	{
		get{
			if(!GameUI.exportProFlag){
				// Unlike the other flags, this one defaults to true when exportProFlag is false.
				return true;
			}
			return AndroidIns.Call<bool>(m_fun_DebugFlag);
		}
	}

	public bool GiftPopupFlag
	{
		get{
			// There is no exportProFlag check here, so reading this property always calls into
			// Java.
			bool b = AndroidIns.Call<bool>(m_fun_GiftPopupFlag);
			
			return b;
		}
	}

	public void OnClick_MoreGame(){
		if(!GameUI.exportProFlag){
			return;
		}
		AndroidIns.Call(m_fun_onClickMoreGame);

	}

	public void OnClick_QuitGame(){
		if(!GameUI.exportProFlag){
			// Without the native side the app exits directly; with it, Java handles the quit
			// request.
			Application.Quit();
			return;
		}
		AndroidIns.Call(m_fun_onClickQuitGame);
	}

	public void EventCollection_Level(string eventKey,int state){
		if(!GameUI.exportProFlag){
			return;
		}
		AndroidIns.Call(m_fun_eventCollection_level,eventKey,state);
	}
	//可以上传3组事件参数，如果想要少于3组，则在最后一个参数后面的都不写
	public void EventCollection_Custom(int index,string eventname = "", string eventParam = "",string eventname1 = "", string eventParam1 = "",string eventname2 = "", string eventParam2 = ""){
		if(!GameUI.exportProFlag){
			return;
		}
		// All seven arguments are always sent, so unused name and parameter pairs reach Java as
		// empty strings.
		AndroidIns.Call(m_fun_eventCollection_custom,index,eventname, eventParam,eventname1, eventParam1,eventname2, eventParam2);
	}

	public void EventCollection_PlayerLevel(int playerLevel){
		if(!GameUI.exportProFlag){
			return;
		}
		AndroidIns.Call(m_fun_eventCollection_playerLevel,playerLevel);
	}

	public void Purchase(string itemName){
		if(!GameUI.exportProFlag){
			// With no native side, the purchase outcome is simulated from GameUI's paySuccessFlag,
			// and PayCallBack runs synchronously before Purchase returns.
			if(GameUI.GetInstance().paySuccessFlag)
			{
				PayCallBack("Success");
			}else{
				PayCallBack("Fail");
			}
			return;
		}
		// The object name and the literal "PayCallBack" tell Java where to send the result, so
		// renaming the object or the PayCallBack method would stop results from arriving.
		AndroidIns.Call(m_fun_pay,gameObject.name,"PayCallBack",itemName);
	}
	public void CheckPurchaseSuccess(string itemName){

		PurchaseManager.Instance.CheckPurchaseSuccess(itemName);

	}
	public void PayCallBack(string end){
		PurchaseManager.Instance.PayCallBack(end);
	}

	public void WatchAd(string adPoint)
	{
		if(!GameUI.exportProFlag){
			return;
		}

		AndroidIns.Call(m_fun_ShowVedioAdvert);

	}

	// 广告回调函数
	public void AdvertCallBack(string end){
		PurchaseManager.Instance.AdvertCallBack(end);
	}

	// 兑换礼包码
	public void RedeemCode(string codes)
	{
		if(!GameUI.exportProFlag){
			// With no native side, redemption immediately reports the result string "1".
			RedeemCodeCallBack("1");
			return;
		}
		// As with Purchase, the literal "RedeemCodeCallBack" must stay equal to the callback
		// method's name.
		AndroidIns.Call(m_fun_redeemCode, gameObject.name, "RedeemCodeCallBack", codes);
	}
	
	public void RedeemCodeCallBack(string result){
		PurchaseManager.Instance.RedeemCallback(result);
	}
	
	public void PurchaseRestore(string itemName){
		ReStoreCallBack("Success");
	}

	// 恢复购买份操作回调
	public void ReStoreCallBack(string result)
	{
	}

	public	void CopyTextToClipboard(string text)
	{
		// The copy reaches Java only when GameUI.Ins.hidePurchase is true; this method does not
		// check exportProFlag.
		if(!GameUI.Ins.hidePurchase)
			return;
        AndroidIns.Call(m_fun_CopyTextToClipboard, text);
    }
}

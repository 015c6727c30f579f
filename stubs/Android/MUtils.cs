// Stands in for the channel's native SDK, the Java class com.csharp.message.MUtils that AndroidInfo
// reaches through AndroidJavaClass. Only the methods AndroidInfo calls.
//
// Channel flags come from environment variables ("1"/"true"/"on" or "0"/"false"/"off"), read on
// every call:
//   MUTILS_MOREGAME      more-games button            default on
//   MUTILS_ABOUT         about button                 default on
//   MUTILS_QUIT          the game's own quit prompt   default on
//   MUTILS_INTERSTITIAL  interstitial (and banner) ads default on
//   MUTILS_VIDEO         video ads                    default on
//   MUTILS_GIFTPOPUP     gift popups                  default on
//   MUTILS_TV            TV-box channel               default off
//   MUTILS_DEBUG         debug build                  default off
//
// Billing answers unpaid, always ("Fail" to the named callback); only a test's own call to
// AnswerPaidForTest(true) makes it answer "Success". Redeem codes are always refused ("0").
// The video ad reports the ad watched. Analytics events, more-games requests and the clipboard are recorded and logged.
// Replies reach the game on a later frame, by SendMessage to the named object, as a device's do.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Android
{
    public class MUtils
    {
        static readonly MUtils s_instance = new MUtils();
        static bool s_answerPaid = false;

        /// <summary>Analytics events and more-games requests sent, one line each, e.g. "sendEvent(46,,,,,,)".</summary>
        public static List<string> Events = new List<string>();
        /// <summary>Texts copied to the clipboard.</summary>
        public static List<string> Clipboard = new List<string>();

        /// <summary>For tests only: makes pay answer paid (true) or unpaid (false, the default).</summary>
        public static void AnswerPaidForTest(bool paid)
        {
            s_answerPaid = paid;
        }

        public static MUtils getInstance()
        {
            return s_instance;
        }

        static bool Setting(string name, bool defaultValue)
        {
            string value = Environment.GetEnvironmentVariable(name);
            if (string.IsNullOrEmpty(value))
                return defaultValue;
            value = value.Trim().ToLowerInvariant();
            return value == "1" || value == "true" || value == "on" || value == "yes";
        }

        static void Reply(string obj, string method, string arg)
        {
            StubPlayer.Post(() => GameObject.Find(obj).SendMessage(method, arg));
        }

        static void Record(string line)
        {
            Events.Add(line);
            Debug.Log("[MUtils] event " + line);
        }

        public bool showMoreGameBtn() { return Setting("MUTILS_MOREGAME", true); }
        public bool showAboutBtn() { return Setting("MUTILS_ABOUT", true); }
        public bool quiGameFlag() { return Setting("MUTILS_QUIT", true); }
        public bool chaPingAdvertFlag() { return Setting("MUTILS_INTERSTITIAL", true); }
        public bool videoAdvertFlag() { return Setting("MUTILS_VIDEO", true); }
        public bool getGiftPopupFlag() { return Setting("MUTILS_GIFTPOPUP", true); }
        public bool getTVFlag() { return Setting("MUTILS_TV", false); }
        public bool getDebugFlag() { return Setting("MUTILS_DEBUG", false); }

        public string aboutGameMsg()
        {
            return "Native SDK stand-in: no channel information.";
        }

        public void moreGameMsg()
        {
            Record("moreGameMsg()");
        }

        // The channel ends the game itself.
        public void quitMsg()
        {
            Debug.Log("[MUtils] quit");
            Application.Quit();
        }

        public void setLevelState(string eventKey, int state)
        {
            Record("setLevelState(" + eventKey + "," + state + ")");
        }

        public void sendEvent(int index, string eventname, string eventParam, string eventname1, string eventParam1, string eventname2, string eventParam2)
        {
            Record("sendEvent(" + string.Join(",", index.ToString(), eventname, eventParam, eventname1, eventParam1, eventname2, eventParam2) + ")");
        }

        public void sendPlayerLevel(int playerLevel)
        {
            Record("sendPlayerLevel(" + playerLevel + ")");
        }

        public void copyTextToClipboard(string text)
        {
            Clipboard.Add(text);
            Debug.Log("[MUtils] clipboard: " + text);
        }

        public void pay(string obj, string method, string itemName)
        {
            string result = s_answerPaid ? "Success" : "Fail";
            Debug.Log("[MUtils] pay " + itemName + ": " + result);
            Reply(obj, method, result);
        }

        public void newRequestExchangeCode(string obj, string method, string code)
        {
            Debug.Log("[MUtils] redeem code \"" + code + "\": refused");
            Reply(obj, method, "0");
        }

        public void showBanner() { Debug.Log("[MUtils] banner shown"); }
        public void hideBanner() { Debug.Log("[MUtils] banner hidden"); }
        public void showChaPing() { Debug.Log("[MUtils] interstitial ad shown"); }

        // The native side answers the ad on the object AndroidInfo's comment fixes: "AndroidInfo",
        // method AdvertCallBack.
        public void ShowVideoAdvert()
        {
            Debug.Log("[MUtils] video ad watched");
            Reply("AndroidInfo", "AdvertCallBack", "Success");
        }
    }
}

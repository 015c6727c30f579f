// Stand-in for Unity's Application, QualitySettings, Network and NetworkPlayer (UnityEngine).
namespace UnityEngine
{
    public static class Application
    {
        // The player ends its loop on StubPlayer.QuitRequested; OnApplicationQuit goes out at the end of the frame.
        public static void Quit()
        {
            PlayerPrefs.Save();
            StubPlayer.QuitRequested = true;
        }
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
        public static void ExternalEval(string script) { Debug.Log("Application.ExternalEval: " + script); }
    }

    public static class QualitySettings
    {
        // Nothing is drawn here and nothing reads the level back, so setting it changes nothing.
        public static void SetQualityLevel(int index) { }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { }
    }

    public struct NetworkPlayer
    {
        // As Unity's: this machine's own network address (its first IPv4 one that is not loopback), "0.0.0.0" without one.
        public string ipAddress
        {
            get
            {
                foreach (System.Net.NetworkInformation.NetworkInterface ni in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
                    foreach (System.Net.NetworkInformation.UnicastIPAddressInformation a in ni.GetIPProperties().UnicastAddresses)
                        if (a.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork && !System.Net.IPAddress.IsLoopback(a.Address))
                            return a.Address.ToString();
                return "0.0.0.0";
            }
        }
    }

    public class Network
    {
        public static NetworkPlayer player { get { return new NetworkPlayer(); } }
    }
}

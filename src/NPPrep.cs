/*
 * Starts the Sony NP toolkit with trophy-icon caching, pumps it every frame, and tracks the
 * network connection in a static flag. Awake hooks the initialization callback before calling
 * Initialize, then sends plugin log and system events to prefixed Debug.Log output. When
 * initialization is reported, it starts a PSN sign-in through PSUser and asks for trophy
 * information if trophies are available. Connection up and down events, net-info results and
 * net-info errors all update the flag that IsConnected exposes.
 */
using UnityEngine;
using Sony.NP;

public class NPPrep : MonoBehaviour {
	/// <summary>
	/// Static, so the value is shared by all instances and outlives this component. It stays false
	/// until an event reports a connection.
	/// </summary>
	private static bool isConnected = false;

	public static bool IsConnected { get { return isConnected; } set { isConnected = value; } }

	void Awake () {
		NPPrepLog("Initializing NP");

		int createFlags = Main.kNpToolkitCreate_CacheTrophyIcons;

		// Subscribing first puts the handler in place before initialization can report back.
		Sony.NP.Main.OnNPInitialized += this.OnNPInitialized;
		Sony.NP.Main.Initialize(createFlags);

		Sony.NP.Main.OnLog += this.OnLog;
		Sony.NP.Main.OnLogWarning += this.OnLogWarning;
		Sony.NP.Main.OnLogError += this.OnLogError;

		Sony.NP.System.OnConnectionUp += this.System_OnConnectionUp;
		Sony.NP.System.OnConnectionDown += this.System_OnConnectionDown;
		Sony.NP.System.OnSysResume += this.System_OnSysResume;
        Sony.NP.System.OnSysNpMessageArrived += this.OnSomeEvent;
		// Store Api
		Sony.NP.System.OnSysStorePurchase += this.OnSomeEvent;
		Sony.NP.System.OnSysStoreRedemption += this.OnSomeEvent;
		// other
		Sony.NP.System.OnSysEvent += this.OnSomeEvent;
        
		Sony.NP.System.OnGotNetInfo += this.OnSystemGotNetInfo;
        Sony.NP.System.OnNetInfoError += this.OnNetInfoError;

	}

	void Start () {
	}
	
	void Update () {
		// Pumps the plugin every frame so it can process pending work and raise the events
		// subscribed in Awake.
		Sony.NP.Main.Update ();
	}

	private static void NPPrepLog (string message) {
		Debug.Log("*NPPrep* " + message);
	}

	private void OnNPInitialized (Messages.PluginMessage msg) {
		NPPrepLog ("OnNPInitialized");
		NPPrepLog("Sony.NP.System.IsConnected: " + Sony.NP.System.IsConnected.ToString());
		NPPrepLog("Sony.NP.User.IsSignedIn: " + Sony.NP.User.IsSignedIn.ToString());
		
		// SignIn is static, but its result events are handled by a PSUser component's instance
		// handlers, which are only subscribed once such a component has run Awake.
		PSUser.SignIn ();

		CheckTrophyStatus ();

	}

	private static void CheckTrophyStatus () {
		bool available = Sony.NP.Trophies.TrophiesAreAvailable;
		
		if (available)
		{
			NPPrepLog("Trophies are available.");
			Sony.NP.ErrorCode res;
			// A non-OK result is only logged and is not retried.
			res = Sony.NP.Trophies.RequestTrophyInfo();
			
			if (res != Sony.NP.ErrorCode.NP_OK)
			{
				NPPrepLog("Error with RequestTrophyInfo: " + res.ToString());
			}
		}
		else 
		{
			NPPrepLog("Trophies are NOT available");
		}
	}

	// Log event has happened from our Plugin.
	void OnLog(Messages.PluginMessage msg) {
		NPPrepLog(msg.Text);
	}
	void OnLogWarning(Messages.PluginMessage msg) {
		NPPrepLog("WARNING: " + msg.Text);
	}
	void OnLogError(Messages.PluginMessage msg) {
		NPPrepLog("ERROR?: " + msg.Text);
	}
    
	void OnSomeEvent(Messages.PluginMessage msg) {
		NPPrepLog("Event: " + msg.type + " - " + msg.Text);
	}
    
	void System_OnConnectionUp(Messages.PluginMessage msg) {
		NPPrepLog("System_OnConnectionUp event");
		isConnected = true;
	}
	void System_OnSysResume(Messages.PluginMessage msg) {
	}

	void System_OnConnectionDown(Messages.PluginMessage msg) {
		NPPrepLog("System_OnConnectionDown event");
		isConnected = false;
	}

	void OnSystemGotNetInfo( Messages.PluginMessage msg)
	{
		Sony.NP.System.NetInfoBasic netInfo = Sony.NP.System.GetNetInfo();				
		Sony.NP.System.EnumConnectionStatus connectionStatus = netInfo.connectionStatus;
		
		// Only a Connected status sets the flag to true; any other status sets it to false.
		isConnected = (connectionStatus == Sony.NP.System.EnumConnectionStatus.Connected );
		
		NPPrepLog("onSystemGotNetInfo, status: " + connectionStatus );
	}

    void OnNetInfoError( Messages.PluginMessage msg)
    {
        NPPrepLog ("OnNetInfoError");
        isConnected = false;
    }
}

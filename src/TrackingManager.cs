/// <summary>
/// Fans analytics out to a list of back ends; Start adds a FacebookAnalytics and calls Init on each
/// entry. Both TrackEvent overloads forward to every back end in list order. The key/value overload
/// wraps a single pair in a new dictionary, as in ("CLICK_IAP", "package", sku). OnApplicationPause
/// passes the pause state on, so the Facebook back end re-activates on resume, while
/// OnApplicationQuit only logs an error.
/// </summary>
public class TrackingManager : SingletonMono<TrackingManager>
{
	//***************************** PUBLIC AND PROTECTED VARIABLES ****************/

	private System.Collections.Generic.List<AFramework.Analytics.IAnalytic> Analytics = new System.Collections.Generic.List<AFramework.Analytics.IAnalytic>();

	//***************************** UNITY_ENGINE API ****************/
	private void Start()
	{
		Analytics.Add(new AFramework.Analytics.FacebookAnalytics ());

		foreach (AFramework.Analytics.IAnalytic item in Analytics) 
		{
			item.Init();
		}
	}
    //***************************** PUBLIC AND PROTECTED FUNCTIONS ****************/

	//Event tracking, Tag --------------
	public void TrackEvent(string eventName)
	{
		foreach (AFramework.Analytics.IAnalytic item in Analytics) 
		{
			item.TrackEvent(eventName);
		}
	}

	public void TrackEvent(string eventName, System.Collections.Generic.Dictionary<string, object> parameters)
	{
		foreach (AFramework.Analytics.IAnalytic item in Analytics) 
		{
			item.TrackEvent(eventName, parameters);
		}
	}
	
	//One param
	public void TrackEvent(string eventName, string Key, string value)
	{
		System.Collections.Generic.Dictionary<string, object> param = new System.Collections.Generic.Dictionary<string, object>();
		param[Key] = value;
		TrackEvent(eventName, param);
	}

	//Application exit, pause -------------
	void OnApplicationQuit()
	{
		UnityEngine.Debug.LogError("TrackingManager: Add tracking OnApplicationQuit");
	}
	
	void OnApplicationPause (bool pauseStatus)
	{
		foreach (AFramework.Analytics.IAnalytic item in Analytics) 
		{
			item.ApplicationOnPause(pauseStatus);
		}
	}

}

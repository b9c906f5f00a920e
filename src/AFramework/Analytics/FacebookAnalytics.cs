/*
 * Sends events to the Facebook SDK as one analytics back end. Init and resume both activate the
 * app, initializing the SDK first if needed, and events pass through with no value to sum.
 */
using System.Collections.Generic;

namespace AFramework.Analytics
{
	using UnityEngine;
	using Facebook.Unity;

	public class FacebookAnalytics : IAnalytic {

		public FacebookAnalytics()
		{

		}

		public void Init()
		{
			if (FB.IsInitialized) 
			{
				FB.ActivateApp();
			} 
			else {
				FB.Init(delegate() { FB.ActivateApp(); }, null, null);
			}

		}

		//Event tracking, Tag --------------
		public void TrackEvent(string eventName)
		{
			FB.LogAppEvent(eventName, null, null);
		}

		public void TrackEvent(string eventName, Dictionary<string, object> parameters)
		{
			FB.LogAppEvent(eventName, null, parameters);
		}

		//Application Pause -----------
		public void ApplicationOnPause(bool Paused)
		{
			// Only resuming (Paused false) reports activation, and pausing does nothing. If the
			// SDK is not ready yet, Init runs with activation as its callback.
			if (!Paused)
			{
				if (FB.IsInitialized) 
				{
					FB.ActivateApp();
				}
				else 
				{
					FB.Init(delegate() { FB.ActivateApp(); }, null, null);
				}
			} 
		}
	}
}

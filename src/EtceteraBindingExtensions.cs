using UnityEngine;
using System.Runtime.InteropServices;


public class EtceteraBindingExtensions
{
	#region Analytics
	
	public static void DMOAnalyticsTimedEvent( string eventString, float time )
	{
		Analytics.DMOAnalyticsTimedEvent( eventString, time );
	}
			
	public static void DMOAnalyticsSimpleEvent( string eventString )
	{
		Analytics.DMOAnalyticsSimpleEvent( eventString );
	}
	
	public static void DMOAnalyticsPageView( string location )
	{
		Analytics.DMOAnalyticsPageView( location );
	}
	
	public static void DMOAnalyticsNavigationAction( string from_location, string button_pressed, string to_location )
	{
		Analytics.DMOAnalyticsNavigationAction( from_location, button_pressed, to_location );
	}

	public static void DMOAnalyticsGameAction( string context, string action)
	{
		Analytics.DMOAnalyticsGameAction( context, action, string.Empty, string.Empty);
	}
	#endregion

	#region iOS Native Code Calls
	#if UNITY_IPHONE
	[DllImport("__Internal")] private static extern string _getAppBundleIdentifier();
	[DllImport("__Internal")] private static extern int _etceteraGetCustomURL( string url );
	[DllImport("__Internal")] private static extern void _appStoreCrossSellApp(string appId, bool isGift);
	[DllImport("__Internal")] private static extern uint _freeDiskspace();
	#endif
	#endregion

	public static string GetAppBundleIdentifier()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer) {

#if UNITY_IPHONE
			return _getAppBundleIdentifier();
#else
			return string.Empty;
#endif
		} else if(Application.platform == RuntimePlatform.Android) {
			string bundleId = Application.bundleIdentifier;
			UnityEngine.Debug.Log("Bundle Identifier is " + bundleId);
			
			return bundleId;
		} else {
			UnityEngine.Debug.LogError("failed to generate bundle id");
			return string.Empty;
		}
	}


	public static int getCustomURL( string url )
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer) {

#if UNITY_IPHONE
			return _etceteraGetCustomURL( url );
#else
			return 0;
#endif
		}
		return 0;
	}

	public static void appStoreCrossSellApp(string appId, bool isGift)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer) {

#if UNITY_IPHONE
			_appStoreCrossSellApp(appId, isGift);
#endif
		}
	}

	public static int freeDiskSpace()
	{
#if UNITY_IPHONE
		uint freeDiskSpace = _freeDiskspace();
		return (int)freeDiskSpace;
#else
		return 0;
#endif

	}
}

using UnityEngine;
using System.Runtime.InteropServices;
using System.Collections.Generic;

public class Analytics : MonoBehaviour
{
	#region iOS Native Code Calls
	#if UNITY_IPHONE
	[DllImport("__Internal")] private static extern void _etceteraShowMoreCyteraStore();
	[DllImport("__Internal")] private static extern void _etceteraShowStoreKitSheet( string appId );
	[DllImport("__Internal")] private static extern int _isEmailCaptureServiceAvailable();
	[DllImport("__Internal")] private static extern void _etceteraShowCyteraEmailCapture();
	#endif
	#endregion

	#region Cytera Store
	
	public static void showMoreCyteraStore()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer) {

#if UNITY_IPHONE
			_etceteraShowMoreCyteraStore();
#endif
		}
	}
	
	#endregion

	#region StoreKit

	public static void showStoreKit( string appId )
	{
		UnityEngine.Debug.Log ("Showing storekit sheet for app id: " + appId);
		if(Application.platform == RuntimePlatform.IPhonePlayer) {

#if UNITY_IPHONE
			_etceteraShowStoreKitSheet(appId);
#endif
		} else if(Application.platform == RuntimePlatform.Android) {
			AndroidDialog dialog = AndroidDialog.Create ( "Confirm", "Would you like to visit the App Store?", "Yes", "No" );
			dialog.ActionComplete += alertViewClickedButton;
		} else {
			Application.OpenURL("https://control.kochava.com/v1/cpi/click?campaign_id=YOUR_CAMPAIGN_ID&network_id=468&device_id=device_id&site_id=Color-and-Play");
		}

	}

	public static void alertViewClickedButton( AndroidDialogResult result )
	{
		if (result == AndroidDialogResult.YES) {
			Application.OpenURL ( "https://control.kochava.com/v1/cpi/click?campaign_id=YOUR_CAMPAIGN_ID&network_id=468&device_id=device_id&site_id=Color-and-Play" );
		}		
	}
	#endregion

	#region Cytera Email Capture Service
	public static bool IsEmailCaptureServiceAvailable()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer) {

#if UNITY_IPHONE
			return _isEmailCaptureServiceAvailable() != 0;
#else
			return false;
#endif
		} else {
			return false;
		}
	}

	public static void showCyteraEmailCapture()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer) {

#if UNITY_IPHONE
			_etceteraShowCyteraEmailCapture();
#endif
		}
	}

	#endregion


	#region DMOAnalytics
	
	public static void DMOAnalyticsTimedEvent( string eventString, float time )
	{
		Dictionary<string, object> context = new Dictionary<string, object>();
		context.Add("player_id",string.Empty);
		context.Add("location",eventString);
		context.Add("elapsed_time",time.ToString());
		
		if ( (Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.IPhonePlayer) )
		{
			Cytera.DMOAnalytics.DMOAnalytics.SharedAnalytics.LogAnalyticsEventWithContext( "timing", context );
		}
	}
			
	public static void DMOAnalyticsSimpleEvent( string eventString )
	{
		if ( (Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.IPhonePlayer) )
		{
			Cytera.DMOAnalytics.DMOAnalytics.SharedAnalytics.LogEvent( eventString );
		}
	}
	
	public static void DMOAnalyticsPageView( string location )
	{
		Dictionary<string, object> page_context = new Dictionary<string, object>();
		page_context.Add("player_id",string.Empty);
		page_context.Add("location",location);
		
		if ( (Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.IPhonePlayer) )
		{
			Cytera.DMOAnalytics.DMOAnalytics.SharedAnalytics.LogAnalyticsEventWithContext( "page_view", page_context );
		}
	}
	
	public static void DMOAnalyticsAdAction( string location )
	{
		Dictionary<string, object> page_context = new Dictionary<string, object>();
		page_context.Add("player_id",string.Empty);
		page_context.Add("placement",location);
		page_context.Add("type","Button_Loaded");
		
		if ( (Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.IPhonePlayer) )
		{
			Cytera.DMOAnalytics.DMOAnalytics.SharedAnalytics.LogAnalyticsEventWithContext( "ad_action", page_context );
		}
	}
	
	public static void DMOAnalyticsNavigationAction( string from_location, string button_pressed, string to_location )
	{
		Dictionary<string, object> navigation_context = new Dictionary<string, object>();
		navigation_context.Add("player_id",string.Empty);
		navigation_context.Add("from_location",from_location);
		navigation_context.Add("button_pressed",button_pressed);
		navigation_context.Add("to_location",to_location);
		
		if ( (Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.IPhonePlayer) )
		{
			Cytera.DMOAnalytics.DMOAnalytics.SharedAnalytics.LogAnalyticsEventWithContext( "navigation_action", navigation_context );
		}
	}

	public static void DMOAnalyticsGameAction( string context, string action1, string action2UNUSED = "", string action3UNUSED = "")
	{
		Dictionary<string, object> action_context = new Dictionary<string, object>();
		action_context.Add("player_id",string.Empty);
		action_context.Add("context",context);
		action_context.Add("action",action1);
		
		if ( (Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.IPhonePlayer) )
		{
			Cytera.DMOAnalytics.DMOAnalytics.SharedAnalytics.LogAnalyticsEventWithContext( "game_action", action_context );
		}
	}
	
	#region DMOAnalyticsPaymentActions
	public static void DMOAnalyticsPaymentAction( string currency, string language, string paidAmount, string item, string description, string subtype, string context)
	{
		Dictionary<string, object> itemContext = new Dictionary<string, object>();
		itemContext.Add("item_id", item);
		itemContext.Add("item_count", "1");
			
		Dictionary<string, object> paymentContext = new Dictionary<string, object>();
		paymentContext.Add("context", context);
		paymentContext.Add("currency", currency);
		paymentContext.Add("locale", language);
		paymentContext.Add("amount_paid", "-" + paidAmount);
		paymentContext.Add("item", itemContext);
		paymentContext.Add("type", description);
		paymentContext.Add("subtype", subtype);

		if ( (Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.IPhonePlayer) )
		{
			Cytera.DMOAnalytics.DMOAnalytics.SharedAnalytics.LogAnalyticsEventWithContext( "payment_action", paymentContext );
		}
	}
	#endregion

	#endregion
}

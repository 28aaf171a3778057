/*
 * Asks for confirmation and, on a yes, starts a referral-store Android activity from Unity's
 * current activity. OnClick shows a native Android yes/no dialog whose result reaches
 * DialogResult. alertViewClickedButton is a second way in that compares a button title with the
 * localised YES. Both paths call the private launch method, which first checks for a network.
 */
using UnityEngine;

public class ShowMoreCyteraOnClick : MonoBehaviour
{

    private void ShowCytera()
	{
		Debug.Log("Launching more cytera");
        // isNetworkAvailable has already shown the offline message, so this only stops.
        if (!ShowWebsiteOnClick.isNetworkAvailable()) return;


        Debug.Log("Trying to display referral store");
      

            // The using block disposes the UnityPlayer class handle when the launch finishes.
            using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

                AndroidJavaObject jIntent = new AndroidJavaObject("android.content.Intent", currentActivity, new AndroidJavaClass("com.mobilenetwork.referralstore.DMNReferralStoreActivity"));

                // Android's Intent.FLAG_ACTIVITY_NO_ANIMATION, so the new activity opens without a
                // transition.
                int FLAG_ACTIVITY_NO_ANIMATION = 0x00010000;

                jIntent.Call<AndroidJavaObject>("addFlags", FLAG_ACTIVITY_NO_ANIMATION);
                // Passes the Unity activity's class name as an extra under the key
                // unityplayer.Activity, for the started activity to read.
                jIntent.Call<AndroidJavaObject>("putExtra", "unityplayer.Activity", currentActivity.Call<AndroidJavaObject>("getClass").Call<string>("getName"));
              

                currentActivity.Call("startActivity", jIntent);

                // Java exceptions from JNI calls don't reach C# as exceptions; this finds a
                // pending one, logs it and clears it so later JNI calls can run.
                if (AndroidJNI.ExceptionOccurred() != System.IntPtr.Zero)
                {
                    Debug.LogError("Exception occurred while attempting to start referral store activity - is the AndroidManifest.xml incorrect?");
                    AndroidJNI.ExceptionDescribe();
                    AndroidJNI.ExceptionClear();
                };

            }

	}
    
        void OnClick()
	{
		AndroidDialog dialog = AndroidDialog.Create( Localization.Get("CONFIRM") , Localization.Get("ID_REDIRECT"), Localization.Get("YES"),Localization.Get("NO"));
		
		dialog.ActionComplete += DialogResult;
	}


	private void DialogResult( AndroidDialogResult result )
	{
		
		if( result == AndroidDialogResult.YES )
		{
			ShowCytera();
		}
	}


	public void alertViewClickedButton(string buttonTitle)
	{
		Debug.Log("Alert button was clicked: " + buttonTitle);
		Debug.Log(buttonTitle);
		// Matching uses the localised text, so the title must equal the YES string in the current
		// language.
		if (buttonTitle.Equals(Localization.Get("YES")))
		{
			Debug.Log("Yes button clicked, launch more cytera");
			
			ShowCytera();
		}
	}

}

/*
 * A persistent singleton that checks and requests Android storage, camera and microphone
 * permissions through static methods called on the current Unity activity. A Check call returns
 * true when the native check gives 1. On 0 it stores the caller's approve and deny callbacks and
 * builds a dialog whose button calls the matching Request method. Result strings passed to the
 * Handle methods run the stored callbacks and record whether the last answer was a denial. After a
 * denial, the next prompt uses the fixed English denied text instead of the localized one.
 */
using UnityEngine;

public class PermissionsRequester : MonoBehaviour {

    #region --- Members ---
    /// <summary>
    /// Set by the latest Awake, so a second instance replaces the first as Instance.
    /// </summary>
    public static PermissionsRequester Instance;

    /// <summary>
    /// These callbacks are shared by all three permission kinds, so each Check that gets 0
    /// overwrites whatever an earlier Check stored.
    /// </summary>
    System.Action requestCallback;
    System.Action deniedCallback;
    System.Action alertCallback;
    /// <summary>
    /// True after the last handled result was "denied" and false after "approved"; it selects the
    /// denied prompt text in every Check method.
    /// </summary>
    bool secondaryRequest;
    #endregion
    #region --- MonoBehaviour ---
    void Awake()
    {
        PermissionsRequester.Instance = this;
        DontDestroyOnLoad(gameObject);
    }
    #endregion

    #region --- Methods ---

    #region --- Message ---
    /// <summary>
    /// The dialog result is ignored: any button runs alertCallback, which the last prompting Check
    /// set to its own Request method.
    /// </summary>
    void MessageClicked(AndroidDialogResult result)
    {
        alertCallback();
    }
    #endregion

    #region --- Storage ---
    /// <summary>
    /// Only result 1 returns true. Any other value returns false, and only 0 also stores the
    /// callbacks and prompts. The callbacks never run here; they run later in the Handle methods.
    /// Example: after a denied answer, a call that gets 0 shows the storage denied text.
    /// </summary>
    public bool CheckStorage(System.Action callback = null, System.Action dcallback = null)
    {
        AndroidJavaObject activity = null;
        using (var actClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            activity = actClass.GetStatic<AndroidJavaObject>("currentActivity");
        }

        //notdetermined = 0,
        //authorized = 1
        int Result = activity.CallStatic<int>("CheckStorage", activity);
        // The activity reference is released right after the native call, and every method fetches
        // a fresh one.
        activity.Dispose();
        if (Result == 0)
        {
            requestCallback = callback;
            deniedCallback = dcallback;

			string prompt = Localization.Get("MMCH_storage_eduprompt");
			string deniedPrompt = "STORAGE permissions are required for this application to function correctly. Please allow access to storage and try again.";
            // The product name is the dialog title; the permission request waits until its button
            // is pressed.
            AndroidMessage Message = AndroidMessage.Create(Application.productName, secondaryRequest ? deniedPrompt : prompt, Localization.Get("OK"));
            Message.ActionComplete += MessageClicked;
            alertCallback = RequestStorage;
        }
        return Result == 1;
    }

    /// <summary>
    /// Returns nothing; callers learn the outcome only through the callbacks stored by the last
    /// Check and run by a Handle method.
    /// </summary>
    public void RequestStorage()
    {
        AndroidJavaObject activity = null;
        using (var actClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            activity = actClass.GetStatic<AndroidJavaObject>("currentActivity");
        }

        activity.CallStatic("RequestStorage", activity);
        activity.Dispose();
    }
    #endregion

    #region --- Camera ---
    /// <summary>
    /// Same flow as CheckStorage, with the camera prompt and RequestCamera as the dialog action.
    /// </summary>
    public bool CheckCamera(System.Action callback = null, System.Action dcallback = null)
    {
        AndroidJavaObject activity = null;
        using (var actClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            activity = actClass.GetStatic<AndroidJavaObject>("currentActivity");
        }

        //notdetermined = 0,
        //authorized = 1
        int Result = activity.CallStatic<int>("CheckCamera", activity);
        activity.Dispose();
        if (Result == 0)
        {
            requestCallback = callback;
            deniedCallback = dcallback;

			string prompt = Localization.Get("MMCH_camera_eduprompt");
			string deniedPrompt = "CAMERA permissions are required for this application to function correctly. Please allow access to the camera and try again.";
            AndroidMessage Message = AndroidMessage.Create(Application.productName, secondaryRequest ? deniedPrompt : prompt, Localization.Get("OK"));
            Message.ActionComplete += MessageClicked;
            alertCallback = RequestCamera;
        }
        return Result == 1;
    }

    public void RequestCamera()
    {
        AndroidJavaObject activity = null;
        using (var actClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            activity = actClass.GetStatic<AndroidJavaObject>("currentActivity");
        }

        activity.CallStatic("RequestCamera", activity);
        activity.Dispose();
    }
    #endregion

    #region --- Microphone ---
    /// <summary>
    /// Same flow as CheckStorage, with the microphone prompt and RequestMicrophone as the dialog
    /// action.
    /// </summary>
    public bool CheckMicrophone(System.Action callback = null, System.Action dcallback = null)
    {
        AndroidJavaObject activity = null;
        using (var actClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            activity = actClass.GetStatic<AndroidJavaObject>("currentActivity");
        }

        //notdetermined = 0,
        //authorized = 1
        int Result = activity.CallStatic<int>("CheckMicrophone", activity);
        activity.Dispose();
        if (Result == 0)
        {
            requestCallback = callback;
            deniedCallback = dcallback;

			string prompt = Localization.Get("MMCH_mic_eduprompt");
			string deniedPrompt = "MICROPHONE permissions are required for this application to function correctly. Please allow access to the microphone and try again.";
            AndroidMessage Message = AndroidMessage.Create(Application.productName, secondaryRequest ? deniedPrompt : prompt, Localization.Get("OK"));
            Message.ActionComplete += MessageClicked;
            alertCallback = RequestMicrophone;
        }
        return Result == 1;
    }

    public void RequestMicrophone()
    {
        AndroidJavaObject activity = null;
        using (var actClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            activity = actClass.GetStatic<AndroidJavaObject>("currentActivity");
        }

        activity.CallStatic("RequestMicrophone", activity);
        activity.Dispose();
    }
    #endregion

    #region --- Other ---
    /// <summary>
    /// Runs whichever callbacks the last prompting Check stored, whatever permission that Check was
    /// for. Strings other than "approved" and "denied" change nothing. Callbacks are not cleared
    /// after they run, so a later result can run them again.
    /// </summary>
    public void HandleCameraRequest(string result)
    {
        Debug.Log("Handle camera request result: " + result);
        if (result == "approved")
        {
            secondaryRequest = false;
            if (requestCallback != null)
            {
                requestCallback();
            }
        }

        if (result == "denied")
        {
            secondaryRequest = true;
            if (deniedCallback != null)
            {
                deniedCallback();
            }
        }
    }

    /// <summary>
    /// Same handling as HandleCameraRequest, without the log line.
    /// </summary>
    public void HandleStorageRequest(string result)
    {
        if (result == "approved")
        {
            secondaryRequest = false;
            if (requestCallback != null)
            {
                requestCallback();
            }
        }

        if (result == "denied")
        {
            secondaryRequest = true;
            if (deniedCallback != null)
            {
                deniedCallback();
            }
        }
    }

    /// <summary>
    /// Same handling as HandleCameraRequest, without the log line.
    /// </summary>
    public void HandleMicrophoneRequest(string result)
    {
        if (result == "approved")
        {
            secondaryRequest = false;
            if (requestCallback != null)
            {
                requestCallback();
            }
        }

        if (result == "denied")
        {
            secondaryRequest = true;
            if (deniedCallback != null)
            {
                deniedCallback();
            }
        }
    }
    #endregion
    #endregion
}

using UnityEngine;

public class GameplayPanel : MonoBehaviour {

    public Camera uiCamera;
    private Color oldBackgroundColour;
    public Color clearColourToMakeBlankScreenBetter;

    private void Awake()
    {
        // Fetch the uicamera from the main heirarchy to avoid searching it up all the time.
        uiCamera = FingerPainting.FindGlobalUICameraWhenItMayBeDisabled(transform);
    }

	// Use this for initialization
	void Start () {
	
	
	}

    // Called from animations
    public void PreLoadScene()
    {
        // Activates whichever scene was chosen earlier, along with its camera.
        SceneManager sm = TypedSingleton<SceneManager>.Instance;
        sm.ActivateSceneAndCamera(sm.currentlySelectedScene);
    }

    /// <summary>
    /// This saves the camera colour before overriding it, and OnDisable restores the saved value.
    /// uiCamera is set in Awake, which runs before this.
    /// </summary>
    private void OnEnable()
    {
        // Change the clear colour to make blank scenes look better
        oldBackgroundColour = uiCamera.backgroundColor;
        uiCamera.backgroundColor = clearColourToMakeBlankScreenBetter;

    }

    private void OnDisable()
    {
        // Change the clear colour back from making blank scenes look better
        uiCamera.backgroundColor = oldBackgroundColour;

        // Only if the scene manager still exists
        if (TypedSingleton<SceneManager>.Instance)
        {
            TypedSingleton<SceneManager>.Instance.DeactivateAll();
        }
    }
}

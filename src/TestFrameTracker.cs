/*
 * Handles tracking events for a test page by spawning a copy of a prefab under the target when it
 * is found and destroying it when it is lost. On each find, it plays audio, sends NOT_FOUND to the
 * active trackers, unpins the camera, points UnProject at this transform and textures the copy
 * with UnProject's unprojected texture. Losing a page that was TRACKED or EXTENDED_TRACKED keeps
 * the copy and pins the camera, while any other loss destroys it.
 */
using UnityEngine;

public class TestFrameTracker : MonoBehaviour, Vuforia.ITrackableEventHandler
{
    #region PRIVATE_MEMBER_VARIABLES
    public bool isBeingTracked;
    private Vuforia.TrackableBehaviour mTrackableBehaviour;
    #endregion // PRIVATE_MEMBER_VARIABLES


    #region PUBLIC_MEMBER_VARIABLES
    public UnProject unproject;
    public GameObject cornerCubePrefab;
    public int trackableGroup;
    public UITexture testDisplay;

    public string PageName;
    public GameObject ToSpawn;
    /// <summary>
    /// Holds the copy made on the latest find so the hiding path of OnTrackingLost can destroy it.
    /// </summary>
    private GameObject spawnedObject;
    #endregion // PUBLIC_MEMBER_VARIABLES


    #region UNITY_MONOBEHAVIOUR_METHODS
    void Start()
    {

        // Registration happens only when a TrackableBehaviour sits on the same object; without
        // one, no tracking events reach this handler.
        mTrackableBehaviour = GetComponent<Vuforia.TrackableBehaviour>();
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }
        
        var cornerCube = NGUITools.AddChild(this.gameObject, cornerCubePrefab);


        if (GetComponent<MeshRenderer>())
        {
            Destroy(GetComponent<MeshRenderer>());
        }
    }
    #endregion // UNITY_MONOBEHAVIOUR_METHODS



    #region PUBLIC_METHODS
    /// <summary>
    /// Implementation of the ITrackableEventHandler function called when the
    /// tracking state changes.
    /// </summary>
    public void OnTrackableStateChanged(
                                    Vuforia.TrackableBehaviour.Status previousStatus,
                                    Vuforia.TrackableBehaviour.Status newStatus)
    {
        // Any status other than DETECTED, TRACKED or EXTENDED_TRACKED, such as NOT_FOUND, is
        // handled as a loss.
        if (newStatus == Vuforia.TrackableBehaviour.Status.DETECTED ||
            newStatus == Vuforia.TrackableBehaviour.Status.TRACKED ||
            newStatus == Vuforia.TrackableBehaviour.Status.EXTENDED_TRACKED)
        {
            OnTrackingFound(previousStatus, newStatus);
        }
        else
        {
            OnTrackingLost(previousStatus, newStatus);
        }
    }
    #endregion // PUBLIC_METHODS



    #region PRIVATE_METHODS

    private void OnTrackingFound(Vuforia.TrackableBehaviour.Status prevStatus, Vuforia.TrackableBehaviour.Status newStatus)
    {
        GameObject arRoot = GameObject.Find("AR_Root");
        arRoot.GetComponent<PlayAudioFromList>().PlayClip();
        arRoot.GetComponent<PlayAudioFromList>().StartHelpTimer();
        
        // Turn other image targets off if they're on.
        TestFrameTracker[] trackers = NGUITools.FindActive<TestFrameTracker>();
        for (int i = 0; i < trackers.Length; ++i)
        {
            // This matches every other tracker and also this one, since its group always equals
            // itself. This handler therefore runs its own NOT_FOUND path first, which destroys the
            // copy from the previous find before a new one is spawned.
            if (trackers[i] != this || trackers[i].trackableGroup == trackableGroup)
            {
                trackers[i].OnTrackingLost(Vuforia.TrackableBehaviour.Status.NOT_FOUND, Vuforia.TrackableBehaviour.Status.NOT_FOUND);
            }
        }

        // Clearing forceFixed and stamping the current time undoes the pin set when a tracked page
        // was lost.
        FixedCameraOnLostTracking tracker = NGUITools.FindActive<FixedCameraOnLostTracking>()[0];
        tracker.forceFixed = false;
        tracker.timeLostTracking = Time.time;


        isBeingTracked = true;
        

        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");

        // Only a fresh detection resets UnProject's refresh count; resuming from EXTENDED_TRACKED
        // keeps it.
        if (newStatus != Vuforia.TrackableBehaviour.Status.EXTENDED_TRACKED)
        {
            unproject.projectionRefreshCount = 0;
        }
        unproject.activeModel = this.transform;

        if (testDisplay != null)
        {
            testDisplay = GameObject.Find("TestDisplay").GetComponent<UITexture>();
            testDisplay.mainTexture = UnProject.Instance.unprojectedTexture;
        }

        if(ToSpawn != null)
        {
            // The copy is parented to the target and moved to sibling index 0, making it the
            // target's first child.
            spawnedObject = Instantiate(ToSpawn);
            spawnedObject.transform.parent = transform;

            spawnedObject.SetActive(true);
            spawnedObject.SetActive(false);
            spawnedObject.SetActive(true);
            spawnedObject.transform.SetSiblingIndex(0);

            Renderer[] renderers = spawnedObject.GetComponentsInChildren<Renderer>();
            // Materials exposing _ColouringTex get UnProject's unprojected texture, not the white
            // one used by the image-target handler; other materials are left untouched.
            foreach (var renderer in renderers)
            {
                var materials = renderer.materials;
                foreach (var m in materials)
                {
                    if (m.HasProperty("_ColouringTex"))
                    {
                        m.SetTexture("_ColouringTex", UnProject.Instance.unprojectedTexture);
                        m.SetFloat("_AlwaysVisibleBaseTexture", 0);
                    }
                }
                renderer.materials = materials;
            }
        }
        else
        {
            Debug.Log(name + "is trying to spawn something even though it does not exist? ");
        }
    }


    private void OnTrackingLost(Vuforia.TrackableBehaviour.Status prevStatus, Vuforia.TrackableBehaviour.Status newStatus)
    {
        // Losing a page that was TRACKED or EXTENDED_TRACKED keeps the spawn and pins the camera.
        // Only other previous statuses, including NOT_FOUND, destroy it.
        if (prevStatus == Vuforia.TrackableBehaviour.Status.TRACKED || prevStatus == Vuforia.TrackableBehaviour.Status.EXTENDED_TRACKED)
        {
            unproject.PlaySeparate();

            FixedCameraOnLostTracking[] fixedCameras = NGUITools.FindActive<FixedCameraOnLostTracking>();
            if (fixedCameras.Length > 0)
            {
                NGUITools.FindActive<FixedCameraOnLostTracking>()[0].forceFixed = true;
            }
            return;
        }

        foreach (Transform p in transform)
        {
            if (p.name == "BlessedGlyph-Customized(Clone)")
            {
                Destroy(p.gameObject);
            }
        }

        isBeingTracked = false;

        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
        
        // Only the latest copy is referenced, so this removes the one made on the most recent
        // find.
        Destroy(spawnedObject);
    }

    #endregion // PRIVATE_METHODS
}

/*
 * Shows and hides the first child of an image target as the tracker reports it found or lost, so
 * only one target's content is shown at a time. Start sets colouring materials to a white texture,
 * adds a corner cube child, registers with the TrackableBehaviour and hides that first child. When
 * a target is found, it plays an audio clip, makes every other active handler hide its content,
 * unpins the camera and gives UnProject this transform as the active model. When a target that was
 * tracked is lost, its content stays and the camera is pinned instead.
 */
using UnityEngine;
using Vuforia;


public class ImageTargetTrackableEventHandler : MonoBehaviour,
                                                ITrackableEventHandler
{
    #region PRIVATE_MEMBER_VARIABLES
    /// <summary>
    /// Set true when the target is found and false on the hiding path of OnTrackingLost; the early
    /// return there leaves it true.
    /// </summary>
    public bool isBeingTracked;

    private TrackableBehaviour mTrackableBehaviour;
    #endregion // PRIVATE_MEMBER_VARIABLES


    #region PUBLIC_MEMBER_VARIABLES
    public UnProject unproject;
    public GameObject cornerCubePrefab;
    public int trackableGroup;
    #endregion // PUBLIC_MEMBER_VARIABLES

    /// <summary>
    /// Gives every child material that has a _ColouringTex slot UnProject's white texture and sets
    /// _AlwaysVisibleBaseTexture to zero; materials without that property are left as they are.
    /// </summary>
    public void SetDefaultMaterialParameters()
    {
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        foreach (var renderer in renderers)
        {
            var materials = renderer.materials;
            foreach (var m in materials)
            {
                if (m.HasProperty("_ColouringTex"))
                {
                    m.SetTexture("_ColouringTex", UnProject.Instance.whiteTexture);
                    m.SetFloat("_AlwaysVisibleBaseTexture", 0);
                }
            }
            renderer.materials = materials;
        }
    }
    
    #region UNITY_MONOBEHAVIOUR_METHODS
    void Start()
    {        
        SetDefaultMaterialParameters();
    
        var cornerCube = NGUITools.AddChild(this.gameObject, cornerCubePrefab);

        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }

        // The first child is what the tracking handlers show and hide, so it starts hidden until a
        // found event arrives.
        transform.GetChild(0).gameObject.SetActive(false);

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
                                    TrackableBehaviour.Status previousStatus,
                                    TrackableBehaviour.Status newStatus)
    {

        // DETECTED, TRACKED and EXTENDED_TRACKED count as found; any other status, such as
        // NOT_FOUND, goes to the lost path with the previous status passed along unchanged.
        if (newStatus == TrackableBehaviour.Status.DETECTED ||
            newStatus == TrackableBehaviour.Status.TRACKED ||
            newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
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


    private void OnTrackingFound(TrackableBehaviour.Status prevStatus, TrackableBehaviour.Status newStatus)
    {
        GameObject arRoot = GameObject.Find("AR_Root");
        arRoot.GetComponent<PlayAudioFromList>().PlayClip();
        arRoot.GetComponent<PlayAudioFromList>().StartHelpTimer();
        

        // NOT_FOUND matches neither TRACKED nor EXTENDED_TRACKED, so the other handlers skip the
        // early return in OnTrackingLost and hide their models.
        ImageTargetTrackableEventHandler[] trackers = NGUITools.FindActive<ImageTargetTrackableEventHandler>();
        for (int i = 0; i < trackers.Length; ++i)
        {
            if (trackers[i] != this )
            {
                trackers[i].OnTrackingLost(TrackableBehaviour.Status.NOT_FOUND, TrackableBehaviour.Status.NOT_FOUND);
            }
        }

        // Clearing forceFixed and stamping timeLostTracking with the current time undoes the pin
        // that OnTrackingLost sets when a tracked page is lost.
        FixedCameraOnLostTracking tracker = NGUITools.FindActive<FixedCameraOnLostTracking>()[0];
        tracker.forceFixed = false;
        tracker.timeLostTracking = Time.time;

        isBeingTracked = true;


        // Enable rendering:
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
        Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

        gameObject.transform.GetChild(0).gameObject.SetActive(true);

        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");

        // A fresh detection resets UnProject's refresh count, while resuming from EXTENDED_TRACKED
        // keeps the count running.
        if (newStatus != TrackableBehaviour.Status.EXTENDED_TRACKED)
        {
            unproject.projectionRefreshCount = 0;
        }
        unproject.activeModel = this.transform;
    }


    private void OnTrackingLost(TrackableBehaviour.Status prevStatus, TrackableBehaviour.Status newStatus)
    {
        // Losing a page that was TRACKED or EXTENDED_TRACKED keeps its model visible and pins the
        // camera. Only other previous statuses, including the NOT_FOUND sent by another handler, reach
        // the hiding code below.
        if (prevStatus == TrackableBehaviour.Status.TRACKED || prevStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
        {
            unproject.PlaySeparate();

            FixedCameraOnLostTracking[] fixedCameras = NGUITools.FindActive<FixedCameraOnLostTracking>();
            if (fixedCameras.Length > 0)
            {
                NGUITools.FindActive<FixedCameraOnLostTracking>()[0].forceFixed = true;
            }
            return;
        }

        // Removes any child named exactly BlessedGlyph-Customized(Clone); destroying while
        // iterating the transform works because Unity's Destroy takes effect at the end of the
        // frame.
        foreach (Transform p in transform)
        {
            if (p.name == "BlessedGlyph-Customized(Clone)")
            {
                Destroy(p.gameObject);
            }
        }

        isBeingTracked = false;


        // Disable rendering:
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
        Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

        gameObject.transform.GetChild(0).gameObject.SetActive(false);
    }

    #endregion // PRIVATE_METHODS
}

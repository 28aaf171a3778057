/*
 * Runs the doll chest: it unlocks dolls by the days since first launch, opens and closes the
 * chest, and collects two doll picks. It then clones those dolls into Sofia's and Clover's hands
 * and plays paired dialog until another object is tapped. Taps reach it through SelectNewDoll and
 * TappedObject, and the flags animationActive and dollActivityActive decide what each tap does.
 * The play can be ended only once PlayDolls has turned on the doll camera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DollManager : MonoBehaviour {
    
    public static DollManager Instance;
    
    /// <summary>
    /// Order matters: a doll's index decides the day it unlocks in Start.
    /// </summary>
    public GameObject [] dolls;
    public GameObject chestColliderObject;
    
    public AudioClip [] firstSelectionClip;
    /// <summary>
    /// The first entry goes to Sofia's hand and the second to Clover's.
    /// </summary>
    private List <GameObject> selectedDolls = new List <GameObject> ();
    public AudioClip firstSelectionFollowupClip;
    public AudioClip [] secondSelectionClip;

    public Camera dollCamera;
    public Transform sofiaLocator;

    
    public Transform sofiaHandAttachPoint;
    public Transform cloverHandAttachPoint;
    
    private GameObject activeDoll1;
    private GameObject activeDoll2;
    
    private bool dollsSelected;
    private bool animationActive;

    public bool dollActivityActive;
    
    public AudioClip openClip;
    public AudioClip closeClip;

    [System.Serializable]
    public class DialogPairs
    {
        /// <summary>
        /// PlayNewSequence reads entries 0 and 1, so each pair needs at least two clips.
        /// </summary>
        public AudioClip [] dialog;
    }
    
    public DialogPairs [] dialogPairs;
    
    void Awake (){
        Instance = this;
    }

    void Start (){
        if (PlayerPrefs.GetString("FirstBootTime", string.Empty) == string.Empty)
        {
            // Stored in the round-trip form, which parses the same under any language or region.
            string firstBootTime = System.DateTime.Now.ToString("o");
            PlayerPrefs.SetString("FirstBootTime", firstBootTime);
        }
            string bootTime = PlayerPrefs.GetString("FirstBootTime");
            // Convert.ToInt32 rounds the day count to the nearest whole number. For example, 1.6
            // days gives 2.
            int dayDifference = System.Convert.ToInt32(System.DateTime.Now.Subtract(System.DateTime.Parse(bootTime)).TotalDays);
            for (int i = 0; i < dolls.Length; i++)
            {
                // Two dolls are always available, and one more is added each day. On day 0 indexes
                // 0 and 1 are active; on day 3 indexes 0 to 4 are.
                if (dayDifference + 2 > i)
                {
                    dolls[i].SetActive(true);
                }
                else
                {
                    dolls[i].SetActive(false);
                }
            }
        
    }

    public List<ColouringManager.PictureId> GetInactiveDolls (){
        List <ColouringManager.PictureId> ids = new List<ColouringManager.PictureId>();
        foreach (GameObject doll in dolls){
            // Inactive dolls are reported by the pictureId on their PaintableObjectSofia
            // component.
            if (! doll.activeSelf){
                ids.Add (doll.GetComponent<PaintableObjectSofia>().pictureId);	
            }
        }
        return ids;
    }

    public void TappedObject (PaintableObjectSofia tapped){
        Debug.Log("Tapped " + tapped.pictureId);
        // Taps are ignored until PlayDolls has set this flag.
        if (dollActivityActive){	
            if (tapped.pictureId == ColouringManager.PictureId.Sofia || tapped.pictureId == ColouringManager.PictureId.SofiaBRClover){
                // A running sequence is not restarted. The flag stays true until both dialog lines
                // have finished.
                if (!animationActive)
                {
                    Debug.Log("We play a new animation here");
                    StartCoroutine("PlayNewSequence");
                }
            }
            else if (dollCamera.enabled){
                Debug.Log("Play time is over...");
                dollsSelected = false;

                SofiaSL_GameController.Instance.StopDolls ();
                CloverController.Instance.StopDolls ();
                
                Destroy (activeDoll1);
                // The attach bone was moved out of the clone and under the hand, so destroying the
                // clone leaves it behind. It is destroyed here separately as the hand's first
                // child.
                Destroy (sofiaHandAttachPoint.GetChild (0).gameObject);
                Destroy (activeDoll2);
                Destroy (cloverHandAttachPoint.GetChild (0).gameObject);
                
                EasyTouch.SetCamera (Camera.main, false, true);
                dollCamera.enabled = false;
                // This must be false before DeactivateChest, which does nothing while the activity
                // is active.
                dollActivityActive = false;
                
                selectedDolls.Clear();
                
                StopCoroutine("PlayNewSequence");
                animationActive = false;
                
                DeactivateChest ();
            }
        }
    }
    
    public void ActivateChest (){
        GetComponent<Animation> ().Play ("Open");
        NGUITools.PlaySound (openClip);
        // The chest collider is turned off while the chest is open, so the chest cannot be opened
        // again; DeactivateChest turns it back on.
        chestColliderObject.GetComponent<Collider> ().enabled = false;
        foreach (GameObject doll in dolls){
            doll.GetComponent<Animation> ().Play ("Select");
        }
    }

    public void DeactivateChest (){
        if (!dollActivityActive){
            GetComponent<Animation> ().Play ("Close");
            NGUITools.PlaySound (closeClip);
            chestColliderObject.GetComponent<Collider> ().enabled = true;
            foreach (GameObject doll in dolls){
                doll.GetComponent<Animation> ().Play ("Deselect");
            }
            
            selectedDolls.Clear ();
            dollsSelected = false;
        }
    }

    void OnDestroy (){
        if (dollCamera.enabled){
            if (activeDoll1 != null){
                Destroy (activeDoll1);
                Destroy (activeDoll2);
            }
        }
    }

    public void SelectNewDoll (GameObject newDoll){
        if (CloverController.Instance.isCloverHiding)
        {
            CloverController.Instance.PlayHidingPrompt();
            return;
        }
        
        if (BedManager.Instance.bedJumpingActive)
        {
            return;
        }
        
        // Tapping the same first doll twice is ignored. A different doll, or a repeat after two
        // picks, is still added.
        if (selectedDolls.Count == 1 && selectedDolls[0] == newDoll)
            return;
        
        selectedDolls.Add (newDoll);

        if (selectedDolls.Count == 1){
            StartCoroutine("FirstDollDialogSequence");
        }

        if (selectedDolls.Count == 2){
            dollsSelected = true;
            StartCoroutine ("PlayDolls");
        }
    }
    
    /// <summary>
    /// The follow-up line plays only if no second doll was picked while the first clip was playing.
    /// </summary>
    private IEnumerator FirstDollDialogSequence (){
        int clipIndex = Random.Range (0, firstSelectionClip.Length);
        NGUITools.PlayDialog (firstSelectionClip[clipIndex]);
        yield return new WaitForSeconds (firstSelectionClip[clipIndex].length);
        if (selectedDolls.Count == 1){
            NGUITools.PlayDialog (firstSelectionFollowupClip);
        }
    }
    
    private IEnumerator PlayNewSequence (){
        int randomDialog = Random.Range(0, dialogPairs.Length);
        NGUITools.PlayDialog(dialogPairs[randomDialog].dialog[0]);
        animationActive = true;
        
        
        // Random.Range with integers excludes the upper bound, so this gives 0 to 3. The same
        // index goes to both characters so their moves match.
        int randomSequence = Random.Range(0, 3 + 1);
        SofiaSL_GameController.Instance.PlayDollSequence(randomSequence);
        yield return new WaitForSeconds (dialogPairs[randomDialog].dialog[0].length);
        
        NGUITools.PlayDialog(dialogPairs[randomDialog].dialog[1]);
        CloverController.Instance.PlayDollSequence(randomSequence);
        yield return new WaitForSeconds (dialogPairs[randomDialog].dialog[1].length);
        animationActive = false;
    }
    
    /// <summary>
    /// animationActive is set before the waits so that Sofia taps cannot start a sequence before
    /// the dolls are in place.
    /// </summary>
    private IEnumerator PlayDolls (){
        animationActive = true;
        dollActivityActive = true;
        
        int clipIndex = Random.Range (0, secondSelectionClip.Length);
        
        NGUITools.PlayDialog (secondSelectionClip[clipIndex]);
        
        yield return new WaitForSeconds (secondSelectionClip[clipIndex].length);
        
        // From here on, taps are read through the doll camera.
        EasyTouch.SetCamera (dollCamera, false, true);
        
        activeDoll1 = Instantiate (selectedDolls[0], Vector3.zero, Quaternion.identity) as GameObject;
        // The clone loses its DollObject, so tapping it cannot pick a doll again.
        Destroy (activeDoll1.GetComponent<DollObject>());
        
        string baseDollName = activeDoll1.transform.GetChild(0).gameObject.name;
        
        // Each doll's hand bone is named after its first child plus "_ctrl". It is reparented to
        // the hand with zero offset, turned, and doubled in scale.
        Transform attachPoint = FingerPainting.SearchHierarchyForBone (activeDoll1.transform, baseDollName + "_ctrl");
        attachPoint.parent = sofiaHandAttachPoint;
        attachPoint.localPosition = Vector3.zero;
        attachPoint.localRotation = Quaternion.Euler (new Vector3 (0, 90f, 0));
        attachPoint.localScale *= 2f;
        
        activeDoll2 = Instantiate (selectedDolls[1], Vector3.zero, Quaternion.identity) as GameObject;
        Destroy (activeDoll2.GetComponent<DollObject>());
        
        string baseDollName2 = activeDoll2.transform.GetChild(0).gameObject.name;
        
        Transform attachPoint2 = FingerPainting.SearchHierarchyForBone (activeDoll2.transform, baseDollName2 + "_ctrl");
        attachPoint2.parent = cloverHandAttachPoint;
        attachPoint2.localPosition = Vector3.zero;
        attachPoint2.localRotation = Quaternion.Euler (new Vector3 (0, 90f, 90f));
        attachPoint2.localScale *= 2f;
        
        SofiaSL_GameController.Instance.PlayDolls (sofiaLocator);
        CloverController.Instance.PlayDolls ();
        
        dollCamera.enabled = true;
        StartCoroutine("PlayNewSequence");
    }
}

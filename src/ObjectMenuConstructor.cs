/*
 * Fills the object menu grid with one button per picture available in the current scene and
 * update. Initialize takes the scene's picture list filtered by the active update and leaves out
 * inactive dolls. It shows the Marvin and Lambie pictures only once they are fixed in the exam
 * room, then lays out the grid and plays an intro clip. While the menu is active, Update keeps
 * finger gestures and the gameplay buttons off; OnDisable turns them back on and destroys the
 * buttons, so the next enable builds a fresh set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;


/// <summary>
/// object menu constructor
/// If the scene is doctor,y check what update is currently being played.
/// constructs the buttons in the object menu.
/// </summary>
public class ObjectMenuConstructor : MonoBehaviour 
{

    /// <summary>
    /// Inspector pairing of a scene with the pictures its menu may offer.
    /// </summary>
    [Serializable]
    public class ScenePictures
    {
        public SceneManager.SceneId scene;
        public ColouringManager.PictureId[] pictures;
    }

    /// <summary>
    /// Unity calls OnEnable before Start, so this flag keeps the first activation from building the
    /// buttons twice.
    /// </summary>
    private bool started = false;
    // a list with Id's of everything that we want to use in the object menu
    public ScenePictures[] scenesAndPictures;
    public GameObject buttonTemplate;
    public UIScrollView draggablePanel;
    public GameObject gameplayHomeAndObjectMenuButtons;
    public UIScrollBar scrollBar;
    public AudioClip[] objectMenuIntroClips;
    /// <summary>
    /// Buttons created by Initialize and destroyed in OnDisable.
    /// </summary>
    private List<GameObject> children = new List<GameObject>();
    /// <summary>
    /// Inactive doll pictures remembered from a build that had a DollManager, so they stay hidden
    /// in later builds without one.
    /// </summary>
    List<ColouringManager.PictureId> inactiveDollPictures = new List<ColouringManager.PictureId>();
    void Start()
    {
        started = true;
        Initialize();
    }

    void OnEnable()
    {
        if (started)
        {
            Initialize();
        }
    }

    private ColouringManager.PictureId[] FindCurrentPictureSet()
    {
        SceneManager.SceneId currentScene = TypedSingleton<SceneManager>.Instance.currentlySelectedScene;
        for (int i = 0; i < scenesAndPictures.Length; ++i)
        {
            if (currentScene == scenesAndPictures[i].scene)
            {
                // The active update's enum value indexes each picture's updateBools, so a picture
                // is offered only when its flag for that update is true.
                int currentUpdateIndex = (int)MMCHUpdateManager.instance.currentActiveUpdate;
                IEnumerable<ColouringManager.PictureId> finalPictures = scenesAndPictures[i].pictures.
                Where(s => TypedSingleton<ColouringManager>.Instance.GetColouringInfo(s).updateBools[currentUpdateIndex]);

                return finalPictures.ToArray();
            }
        }
        // Returns null when no entry matches the current scene.
        Debug.LogError("That scene doesn't exist!");
        return null;
    }

    void Initialize()
    {
        ColouringManager.PictureId[] pictures = FindCurrentPictureSet();
        List<ColouringManager.PictureId> inactiveDolls = new List<ColouringManager.PictureId>();
        // Inactive dolls are fetched, and the remembered list reset, only in the Sofia bedroom
        // with a DollManager; in other scenes inactiveDolls stays empty.
        if(TypedSingleton<SceneManager>.Instance.currentlySelectedScene == SceneManager.SceneId.SofiaBedroom && DollManager.Instance)
        {
            inactiveDolls = DollManager.Instance.GetInactiveDolls();
            inactiveDollPictures.Clear();
        }

        foreach (var p in pictures)
        {
            GameObject go;
            bool isInactiveDoll = false;

            // check if the scene has a doll and check if its active, that pictureId is still in the iteration code
            //if the scene doesnt have a doll, or if the doll pictures where already added to the list
            //check if the scene has a doll, 
            //if yes add them to inactiveDollPictures
            if(DollManager.Instance )
            {
                // Each inactive match is hidden now and recorded for later builds that have no
                // DollManager.
                foreach (ColouringManager.PictureId inactiveDoll in inactiveDolls) 
                {
                    
                    if(p == inactiveDoll)
                    {
                        isInactiveDoll = true;
                        inactiveDollPictures.Add(inactiveDoll);
                    }
                }
            }
            else if(inactiveDollPictures.Count > 0)
            {
                foreach(ColouringManager.PictureId savedInactivePicture in inactiveDollPictures)
                {
                    if(p == savedInactivePicture)
                    {
                        isInactiveDoll = true;
                    }
                }
            }
             
            if(isInactiveDoll == false)
            {
                // DocMarvin and DocLambie get a button only in the exam room, each once its
                // PlayerPrefs fixed flag is 1; every other picture gets a button directly.
                if (p != ColouringManager.PictureId.DocMarvin && p != ColouringManager.PictureId.DocLambie)
                {
                    go = NGUITools.AddChild(gameObject, buttonTemplate);
                    go.GetComponent<ObjectMenuButton>().pictureId = p;
                    go.GetComponent<UIDragScrollView>().scrollView = draggablePanel;
                    children.Add(go);
                }
                else if(TypedSingleton<SceneManager>.Instance.currentlySelectedScene == SceneManager.SceneId.DocER)
                {
                    if (PlayerPrefs.GetInt("isMarvinFixed", 0) == 1 && p == ColouringManager.PictureId.DocMarvin)
                    {
                        go = NGUITools.AddChild(gameObject, buttonTemplate);
                        go.GetComponent<ObjectMenuButton>().pictureId = p;
                        go.GetComponent<UIDragScrollView>().scrollView = draggablePanel;
                        children.Add(go);
                    }
                    if (PlayerPrefs.GetInt("isLambieFixed", 0) == 1 && p == ColouringManager.PictureId.DocLambie)
                    {
                        go = NGUITools.AddChild(gameObject, buttonTemplate);
                        go.GetComponent<ObjectMenuButton>().pictureId = p;
                        go.GetComponent<UIDragScrollView>().scrollView = draggablePanel;
                        children.Add(go);
                    }
                }
            }
          

        }
        // Layout and panel refresh run after all children are added, so positions are computed
        // together; the scroll bar then returns to the start.
        GetComponent<UIGrid>().Reposition();

        var panel = NGUITools.FindInParents<UIPanel>(gameObject);
        if (panel != null)
        {
            panel.Refresh();
        }

        scrollBar.scrollValue = 0;
        NGUITools.PlayDialogRandom(objectMenuIntroClips);
    }

    void OnDisable()
    {
        if(FingerGestures.Instance)
            FingerGestures.Instance.enabled = true;
        gameplayHomeAndObjectMenuButtons.SetActive(true);
        foreach(GameObject go in children)
        {
            Destroy(go);
        }
        children.Clear();
    }

    void Update()
    {
        // Runs every frame while enabled, so gestures and the gameplay buttons stay off even if
        // something else turns them back on.
        FingerGestures.Instance.enabled = false;
        gameplayHomeAndObjectMenuButtons.SetActive(false);
    }
}

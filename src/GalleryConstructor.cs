/*
 * Builds a scrollable grid of gallery buttons for the selected picture while this component is
 * enabled, with each button pointing at a saved image file. Setting pictureId or enabling the
 * component marks the gallery dirty, and the next Update calls Refresh to create the buttons, lay
 * out the grid, reset the scrollbar and play an intro clip. Doc and Sofia read TN_Doc_*.png or
 * TN_Sofia_*.png thumbnails from the gallery folder, newest first. Other ids use
 * ObjectMenuButton.GetFilePathsSearched. Disabling destroys every child of galleryRoot and
 * restores the input and buttons that enabling hides.
 */
using System.IO;
using System.Linq;
using UnityEngine;

public class GalleryConstructor : MonoBehaviour
{
    public GameObject galleryRoot;
    public GameObject buttonTemplate;
    public UIPanel paintingPanel;
    public UIPanel galleryPanel;
    public GameObject gameplayHomeAndObjectMenuButtons;

    ColouringManager.PictureId _pictureId;

    /// <summary>
    /// Starts true so the first Update after creation builds the gallery without anything setting
    /// pictureId.
    /// </summary>
    bool isDirty = true;

	public UIScrollView draggablePanel;
	public UIScrollBar scrollBar;

    public AudioClip[] objectMenuIntroClipsMickey;
    public AudioClip[] objectMenuIntroClipsMinnie;

    /// <summary>
    /// The setter flags a rebuild, so the next Update regenerates the grid for the new id.
    /// </summary>
    public ColouringManager.PictureId pictureId
    {
        get
        {
            return _pictureId;
        }
        set
        {
            _pictureId = value;
            isDirty = true;
        }
    }

    /// <summary>
    /// Returns the second underscore-separated token, so "TN_Doc_3.png" gives "Doc". A name with no
    /// underscore makes tokens[1] throw IndexOutOfRangeException.
    /// </summary>
    public static string ExtractFilenameBeforeUnderscore(string filename)
    {
        string[] tokens = filename.Split('_');
        return tokens[1];
    }

    void Refresh()
    {
        DirectoryInfo info = new DirectoryInfo(ColouringManager.GetGalleryFolderPath());

        // The first child is an unnumbered button with no GalleryImageFilename set. The file
        // buttons after it are named GalleryButton1, GalleryButton2 and so on.
        GameObject go = NGUITools.AddChild(galleryRoot, buttonTemplate);
        go.GetComponent<ObjectMenuButton>().pictureId = pictureId;
        go.GetComponent<ObjectMenuButton>().isSubGallery = true;
        go.name = "GalleryButton";

        int buttonIndex = 1;
        if (pictureId == ColouringManager.PictureId.Doc)
        {
            foreach (FileInfo file in
                from f in info.GetFiles("TN_Doc_*.png")
                orderby f.LastWriteTime descending
                select f)
            {
                string name = ExtractFilenameBeforeUnderscore(file.Name);
                ColouringManager.PictureId filePictureId = ColouringManager.StringToPictureId(name);

                GameObject imageContainer = NGUITools.AddChild(galleryRoot, buttonTemplate);
                ObjectMenuButton menuButton = imageContainer.GetComponent<ObjectMenuButton>();
                menuButton.name = "GalleryButton" + buttonIndex;
                menuButton.pictureId = pictureId;
                menuButton.GalleryImageFilename = file.FullName;
                menuButton.isSubGallery = true;
                // Linking each button to draggablePanel lets a drag that starts on a button still
                // scroll the list.
                menuButton.GetComponent<UIDragScrollView>().scrollView = draggablePanel;

                buttonIndex++;
            }
        }
        else if(pictureId == ColouringManager.PictureId.Sofia)
        {
            foreach (FileInfo file in
                from f in info.GetFiles("TN_Sofia_*.png")
                orderby f.LastWriteTime descending
                select f)
            {
                string name = ExtractFilenameBeforeUnderscore(file.Name);
                ColouringManager.PictureId filePictureId = ColouringManager.StringToPictureId(name);

                GameObject imageContainer = NGUITools.AddChild(galleryRoot, buttonTemplate);
                ObjectMenuButton menuButton = imageContainer.GetComponent<ObjectMenuButton>();
                menuButton.name = "GalleryButton" + buttonIndex;
                menuButton.pictureId = pictureId;
                menuButton.GalleryImageFilename = file.FullName;
                menuButton.isSubGallery = true;
                menuButton.GetComponent<UIDragScrollView>().scrollView = draggablePanel;

                buttonIndex++;
            }
        }
        else
        {
            foreach (string galleryFile in ObjectMenuButton.GetFilePathsSearched(pictureId.ToString(), true))
            {
                string name = ExtractFilenameBeforeUnderscore(Path.GetFileName(galleryFile));
                Debug.Log("Root picture name = " + name);
                ColouringManager.PictureId filePictureId = ColouringManager.StringToPictureId(name);

                GameObject imageContainer = NGUITools.AddChild(galleryRoot, buttonTemplate);
                ObjectMenuButton menuButton = imageContainer.GetComponent<ObjectMenuButton>();
                menuButton.name = "GalleryButton" + buttonIndex;
                menuButton.pictureId = pictureId;
                menuButton.GalleryImageFilename = galleryFile;
                menuButton.isSubGallery = true;
                menuButton.GetComponent<UIDragScrollView>().scrollView = draggablePanel;

                buttonIndex++;
            }
        }

        // Reposition runs once after all children exist, so the grid order matches the order the
        // buttons were created in.
        galleryRoot.GetComponent<UIGrid>().Reposition();
        UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
        if (panel != null)
        {
            panel.Refresh();
        }

		// Scrolls back to the start so the newest entries are visible after each rebuild.
		scrollBar.scrollValue = 0f;

        // Plays a random Minnie clip when the MMCHGarden scene is selected and a random Mickey
        // clip otherwise.
        NGUITools.PlayDialogRandom(SceneManager.Instance.currentlySelectedScene == SceneManager.SceneId.MMCHGarden ? objectMenuIntroClipsMinnie : objectMenuIntroClipsMickey);
        isDirty = false;
    }

    void OnEnable()
    {
        FingerGestures.Instance.enabled = false;
        gameplayHomeAndObjectMenuButtons.SetActive(false);
        // OnDisable destroyed the previous buttons, so reopening the gallery must rebuild them on
        // the next Update.
        isDirty = true;
    }

    
    void OnDisable()
    {
        FingerGestures.Instance.enabled = true;
        gameplayHomeAndObjectMenuButtons.SetActive(true);
        // Destroy is deferred to the end of the frame, so removing children while iterating the
        // transform does not disturb the loop.
        foreach (Transform child in galleryRoot.transform)
        {
            Destroy(child.gameObject);
        }
    }

    void Update()
    {
        if (isDirty)
        {
            Refresh();
            // Hides the gameplay buttons and turns off gestures again after each rebuild, matching
            // the state OnEnable sets.
            gameplayHomeAndObjectMenuButtons.SetActive(false);
            FingerGestures.Instance.enabled = false;
        }
    }
}

/*
 * One object menu button that shows a colouring picture and sends the click either to painting or
 * to that picture's saved gallery. Setting pictureId or GalleryImageFilename, or enabling the
 * button, marks it dirty, and Update then runs Refresh once. Refresh draws the texture and line
 * art through the button's own material, sets the localised label, and points NGUISwitchMenu at
 * the painting or gallery panel. OnClick then either loads the picture into the painter or hands
 * its id to the gallery.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Script for the object menu button. Tells the button which object to draw.
/// contains the picture Id of this button;
/// builds picture path from picture ID to grab the texture.
/// checks for if the picture is in gallery, and redirects button to gallery page.
/// </summary>
public class ObjectMenuButton : MonoBehaviour
{
    /// <summary>
    /// Backing field for pictureId; assigning it directly skips the dirty flag, so the button is
    /// not redrawn until something else marks it dirty.
    /// </summary>
    public ColouringManager.PictureId _pictureId;
    private UIPanel paintingPanel;
    private UIPanel galleryPanel;
    public UIPanel galleryPanelDoc;
    public UIPanel galleryPanelMickey;
    public UIPanel galleryPanelCreativity;
    public UIPanel galleryPanelSofia;
    public bool isSubGallery;
    public Material objectMenuButtonMaterial;

    /// <summary>
    /// When set, Refresh shows this file instead of the picture's current coloured texture, and
    /// OnClick loads the full-size image derived from it.
    /// </summary>
    private string galleryImageFilename;

    public string GalleryImageFilename
    {
        get
        {
            return galleryImageFilename;
        }
        set
        {
            galleryImageFilename = value;
            this.isDirty = true;
        }
    }

    public ColouringManager.PictureId pictureId
    {
        get
        {
            return this._pictureId;
        }
        set
        {
            this._pictureId = value;
            this.isDirty = true;
        }
    }

    ColouringManager colouringManager;
    UITexture myUITexture;
    private Texture2D loadedTexture2D; 

    public Texture2D prePaintedDocTex;
    public Texture2D prePaintedDocHolidayTex;
    public Texture2D transparentTex;
    public Texture2D prePaintedSofiaTex;
    public Texture2D prePaintedCloverTex;

    void Start()
    {
        // Small texture reused for every gallery image; LoadImage replaces its contents and size
        // with the file's.
        loadedTexture2D = new Texture2D(4, 4, TextureFormat.ARGB32, false);

        myUITexture = this.transform.Find("TopLayerTexture").GetComponentInChildren<UITexture>();
        // A per-button copy of the shared material so each button's textures stay separate;
        // OnDestroy releases it along with the loaded texture.
        myUITexture.material = new Material(objectMenuButtonMaterial);

        Vector4 scaleOffset = new Vector4(1, 1, 0, 0);
        // wc is width over height; a 2:1 button gives wc 2 and offset z of -(2 - 1) / 2 = -0.5,
        // while a square button gives 1 and 0. The overlay and main texture get the same values.
        float wc = myUITexture.transform.localScale.x / myUITexture.transform.localScale.y;       //width compared to height.

        scaleOffset.x = wc;
        scaleOffset.z = -((wc - 1) / 2);

        
        myUITexture.material.SetVector("_overlayScaleOffset", scaleOffset);
        myUITexture.material.SetVector("_mainTextureScaleOffset", scaleOffset);
    }

    void OnDestroy()
    {
        NGUITools.Destroy(myUITexture.material);
        NGUITools.Destroy(loadedTexture2D);
    }

    void OnEnable()
    {
        // The painting panel is the UIPanel above the FingerPainting instance; the gallery panel
        // is chosen per scene, with Doc scenes, Creativity Studio and Sofia scenes mapped to their
        // own and every other scene to the Mickey gallery.
        paintingPanel = NGUITools.FindInParents<UIPanel>(FingerPainting.instance.transform);
        if(TypedSingleton<SceneManager>.Instance.currentlySelectedScene == SceneManager.SceneId.DocER || TypedSingleton<SceneManager>.Instance.currentlySelectedScene == SceneManager.SceneId.DocWR)
        {
            galleryPanel = galleryPanelDoc;
        }
        else if (TypedSingleton<SceneManager>.Instance.currentlySelectedScene == SceneManager.SceneId.CreativityStudio)
        {
            galleryPanel = galleryPanelCreativity;
        }
        else if (TypedSingleton<SceneManager>.Instance.currentlySelectedScene == SceneManager.SceneId.SofiaBedroom || TypedSingleton<SceneManager>.Instance.currentlySelectedScene == SceneManager.SceneId.SofiaLab)
        {
            galleryPanel = galleryPanelSofia;
        }
        else
        {
            galleryPanel = galleryPanelMickey;
        }

        // Forces a redraw on each enable, since the scene, gallery panel or saved files may have
        // changed while disabled.
        isDirty = true;
    }

    bool isDirty = true;

    void Refresh()
    {
        if (isDirty)
        {
            isDirty = false;
            // Normal color/texture drawing.

            // Check if file exists.
            DirectoryInfo dir = new DirectoryInfo(ColouringManager.GetGalleryFolderPath());
            List<FileInfo> myPngs = new List<FileInfo>();

            // Only full-size images are gathered here; their count decides whether the click goes
            // to the gallery.
            foreach (string file in ObjectMenuButton.GetFilePathsSearched(pictureId.ToString(), false))
            {
                myPngs.Add(new FileInfo(file));
            }

            colouringManager = TypedSingleton<ColouringManager>.Instance;
            Texture2D myTexture = colouringManager.GetColouringLineTexture(pictureId);
            Texture2D colouredTexture = null;
            // Without a gallery file the button shows the picture's current coloured texture, or
            // the manager's white texture when there is none.
            if (string.IsNullOrEmpty(galleryImageFilename))
            {
                Texture colouredTex = colouringManager.GetColouredTexture(pictureId);
                if (colouredTex == null)
                    colouredTex = TypedSingleton<ColouringManager>.Instance.whiteTexture;
                myUITexture.material.mainTexture = colouredTex;
            }
            else
            {
                byte[] fileData = File.ReadAllBytes(galleryImageFilename);
                loadedTexture2D.LoadImage(fileData);
                loadedTexture2D.name = "GalleryLoaded_" + Path.GetFileName(galleryImageFilename);
                myUITexture.material.mainTexture = loadedTexture2D;
            }


            // Only Doc, DocHoliday, Sofia and SofiaBRClover have pre-painted line textures; every
            // other picture gets the transparent texture.
            if (pictureId == ColouringManager.PictureId.Doc)
            {
                Debug.Log("this is a doc picture");
                myUITexture.material.SetTexture("_PrePaintedLinesTex", prePaintedDocTex);
            }
            else if( pictureId == ColouringManager.PictureId.DocHoliday)
            {
                myUITexture.material.SetTexture("_PrePaintedLinesTex", prePaintedDocHolidayTex);
            }
            else if(pictureId == ColouringManager.PictureId.Sofia)
            {
                myUITexture.material.SetTexture("_PrePaintedLinesTex", prePaintedSofiaTex);
            }
            else if(pictureId == ColouringManager.PictureId.SofiaBRClover)
            {
                myUITexture.material.SetTexture("_PrePaintedLinesTex", prePaintedCloverTex);
            }
            else
            {
                myUITexture.material.SetTexture("_PrePaintedLinesTex", transparentTex);
            }

            myUITexture.material.SetTexture("_LinesTex", myTexture);
            myUITexture.material.SetTexture("_PreDrawnTex", colouredTexture);

            var label = this.GetComponentInChildren<UILabel>();
            // Builds a localisation key from the pack id and the picture name, with spaces removed
            // and letters upper-cased; pack "My Pack" and picture "Red Car" give ID_MYPACK_REDCAR,
            // which Localization.Get turns into the shown text.
            label.text = "ID_" + colouringManager.GetColouringInfo(pictureId).packId.ToString().Replace(" ", string.Empty).ToUpper() + "_" + colouringManager.GetPictureName(pictureId).Replace(" ", string.Empty).ToUpper(); ;
            label.text = Localization.Get(label.text);

            NGUISwitchMenu sc = GetComponent<NGUISwitchMenu>();


            // check if it has a gallery connection and switch the script to the gallery page using NGUISwitchMenu

            if (isSubGallery)
            {
                // Inside a sub-gallery the button always leads straight to painting and clears
                // history. Otherwise it leads to the gallery, keeping history, when saved images
                // exist, and to painting when there are none.
                sc.nextPanel = paintingPanel;
                sc.clearHistory = true;
            }
            else if (myPngs.Count > 0)
            {
                sc.nextPanel = galleryPanel;
                sc.clearHistory = false;
            }
            else
            {
                sc.nextPanel = paintingPanel;
                sc.clearHistory = true;
            }

            // Marks the texture changed and refreshes the parent panel so NGUI redraws with the
            // new material settings.
            myUITexture.MarkAsChanged();
            var panel = NGUITools.FindInParents<UIPanel>(gameObject);
            if (panel != null)
            {
                panel.Refresh();
            }
        }
    }

    void Update()
    {
        if (isDirty)
        {
            Refresh();
        }

    }
    /// <summary>
    /// A click that leads to painting plays the picture's audio and selects the picture in
    /// FingerPainting. Any other target is the gallery, whose first GalleryConstructor, inactive
    /// ones included, receives this picture id.
    /// </summary>
    void OnClick()
    {
        /// continue to the painting panel  and give the picture Id of the object that this button represents
        /// To the panel so it knows which picture to draw
        if (GetComponent<NGUISwitchMenu>().nextPanel == paintingPanel)
        {
            // you clicked on whole picture and try to paint it, play audio
            NGUITools.PlayDialog(TypedSingleton<ColouringManager>.Instance.GetColouringInfo(pictureId).audioClip);

            //if your opening a gallery image which is an old format only set the gallery stored image
            if (!string.IsNullOrEmpty(galleryImageFilename))
            {
                // Removing "TN_" turns a thumbnail path into its full-size image path; that image
                // is loaded into a new texture and stored as the picture's coloured image before
                // painting starts.
                string pictureFilename = galleryImageFilename.Replace("TN_", string.Empty);
                byte[] pictureData = File.ReadAllBytes(pictureFilename);
                Texture2D pictureTexture = new Texture2D(4, 4, TextureFormat.ARGB32, false);
                pictureTexture.LoadImage(pictureData);
                TypedSingleton<ColouringManager>.Instance.UpdateColouredImage(pictureId, pictureTexture, 1f, true);
            }

            FingerPainting.instance.OnSelectPicture(pictureId);
            Analytics.DMOAnalyticsGameAction("objects", pictureId.ToString().ToLower() + "_gallerystart", string.Empty, string.Empty);
        }


        else
        {
            GalleryConstructor gc = galleryPanel.GetComponentsInChildren<GalleryConstructor>(true)[0];
            gc.pictureId = pictureId;
        }
    }

    /// <summary>
    /// Lists gallery files whose name part equals the id: the text before the first underscore for
    /// full images, or between the first and second underscore for thumbnails. For "Doc_5.png" the
    /// part is "Doc", and so it is for "TN_Doc_5.png" when thumbnail is set. A missing folder is
    /// created and the list comes back empty.
    /// </summary>
    public static List<string> GetFilePathsSearched(string pictureIDToSearch, bool thumbnail)
    {
        List<string> fileMatches = new List<string>();
        Debug.Log("looking for " + pictureIDToSearch + " in Directory: " + ColouringManager.GetGalleryFolderPath());
        // return the actual strings
        if (Directory.Exists(ColouringManager.GetGalleryFolderPath()))
            foreach (string file in Directory.GetFiles(ColouringManager.GetGalleryFolderPath()))
            {
                string[] pathParts = file.Split('/');
                string fileMatch;
                if (thumbnail)
                {
                    fileMatch = pathParts[pathParts.Length - 1].Split('_')[1];
                }
                else
                {
                    fileMatch = pathParts[pathParts.Length - 1].Split('_')[0];
                }
                if (fileMatch == pictureIDToSearch.ToString())
                {
                    Debug.Log("we added " + file);
                    fileMatches.Add(file);
                }
            }
        else
        {
            Debug.Log("this directory does not exist, creating it");
            System.IO.Directory.CreateDirectory(ColouringManager.GetGalleryFolderPath());
        }
        return fileMatches;
    }
}

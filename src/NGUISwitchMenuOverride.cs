/*
 * Switches menus only after the colouring state matches the selected scene. A click first
 * optionally waits on a camera permission check. It then disables input on the first active
 * UICamera and shows a preloader. OnClickCoroutine initialises ColouringManager for the scene and
 * builds the property panels if none exist. It then sets nextPanel to the gameplay panel, or to
 * the painting panel with the seasonal picture selected when that picture has no coloured texture
 * yet. Only then does base.OnClick run, and input stays off on that camera until the coroutine's
 * last step.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class NGUISwitchMenuOverride : NGUISwitchMenu {
	
	public ColouringManager.PictureId[] pictureRequiredToOverride;

	public FingerPainting fingerPainting;

	/// <summary>
	/// When true and a PermissionsRequester instance exists, the click proceeds only if CheckCamera
	/// returns true.
	/// </summary>
	public bool requiresCameraPermission = false;
	public GameObject permissionWarningOverlay = null;

	/// <summary>
	/// When true, the switch is redirected to the painting panel if the season's picture for the
	/// current scene has not been coloured yet.
	/// </summary>
	public bool supportsPictureToCheckIfPainted = true;

	/// <summary>
	/// When false, the preloader shown at the start of the click is left visible after the switch.
	/// </summary>
	public bool hideActivityViewWhenDone = true;
	
	/// <summary>
	/// Turns all four NGUI input channels on or off together, so no touch, mouse, key or controller
	/// event reaches the UI while the switch is in progress.
	/// </summary>
	public static void SetUICameraEnable(UICamera cam, bool enable) {
		cam.useTouch = enable;
		cam.useMouse = enable;
		cam.useKeyboard = enable;
		cam.useController = enable;
	}

	public override void OnClick () {
		StartCoroutine(OnClickStep());
	}

	IEnumerator OnClickStep() {

		if (requiresCameraPermission && PermissionsRequester.Instance != null) {
			// OnClick itself is handed over as the success callback, and when CheckCamera returns
			// false this run stops here, before input is disabled or the preloader is shown.
			System.Action getCameraSuccessCallback = OnClick;
			if (!PermissionsRequester.Instance.CheckCamera(getCameraSuccessCallback, null)) {
				yield break;
			}
		}

		// The same camera object is passed to OnClickCoroutine, so the camera re-enabled at the
		// end is the one disabled here.
		var disabledUICamera = NGUITools.FindActive<UICamera>()[0];
		SetUICameraEnable(disabledUICamera, false);

		// Only English gets the extra literal message, and every other language passes an empty
		// second string.
		if(Localization.language.Equals("English")) {
			AndroidNativeUtility.ShowPreloader(Localization.Get("ID_LOADING"),"Preparing room...");
		}
		else {
			AndroidNativeUtility.ShowPreloader(Localization.Get("ID_LOADING"),string.Empty);
		}
	
		// Check the state
		StartCoroutine(OnClickCoroutine(disabledUICamera));
	}
	
	/// <summary>
	/// Picks a base picture from the scene, defaulting to Mickey, then swaps in the variant for the
	/// active update. For example, DocER during Winter gives Doc and then DocHoliday, while DocER
	/// during Halloween stays Doc, since Doc has no Halloween variant and Sofia has no variants at
	/// all.
	/// </summary>
	ColouringManager.PictureId GetFinalPictureToCheckIfPainted() {
		var sceneId = TypedSingleton<SceneManager>.Instance.currentlySelectedScene;
		ColouringManager.PictureId pictureToCheckIfPaintedRaw = ColouringManager.PictureId.Mickey;
		if (sceneId == SceneManager.SceneId.MMCHGarden) {
			pictureToCheckIfPaintedRaw = ColouringManager.PictureId.Minnie;
		}
		else if (sceneId == SceneManager.SceneId.DocWR || sceneId == SceneManager.SceneId.DocER) {
			pictureToCheckIfPaintedRaw = ColouringManager.PictureId.Doc;
		}
		else if (sceneId == SceneManager.SceneId.SofiaBedroom || sceneId == SceneManager.SceneId.SofiaLab) {
			pictureToCheckIfPaintedRaw = ColouringManager.PictureId.Sofia;
		}

		var updateId = MMCHUpdateManager.instance.currentActiveUpdate;
		if (pictureToCheckIfPaintedRaw == ColouringManager.PictureId.Mickey) {
			if (updateId == MMCHUpdateManager.UpdateName.Halloween) {
				return ColouringManager.PictureId.MickeyHalloween;
			}
			else if (updateId == MMCHUpdateManager.UpdateName.Winter) {
				return ColouringManager.PictureId.MickeyWinter;
			}
			else {
				return ColouringManager.PictureId.Mickey;
			}
		}
		else if (pictureToCheckIfPaintedRaw == ColouringManager.PictureId.Minnie) {
			if (updateId == MMCHUpdateManager.UpdateName.Halloween) {
				return ColouringManager.PictureId.MinnieHalloween;
			}
			else if (updateId == MMCHUpdateManager.UpdateName.Winter) {
				return ColouringManager.PictureId.MinnieWinter;
			}
			else {
				return ColouringManager.PictureId.Minnie;
			}
		}
		else if (pictureToCheckIfPaintedRaw == ColouringManager.PictureId.Doc) {
			if (updateId == MMCHUpdateManager.UpdateName.Winter) {
				return ColouringManager.PictureId.DocHoliday;
			}
			else {
				return ColouringManager.PictureId.Doc;
			}
		}
		else if (pictureToCheckIfPaintedRaw == ColouringManager.PictureId.Sofia) {
			return ColouringManager.PictureId.Sofia;
		}
		Debug.LogError("We didn't find a picture to prepaint.");
		return ColouringManager.PictureId.Mickey;
	}

	public IEnumerator OnClickCoroutine(UICamera cameraToReEnable) {
		// Wait one frame to prevent nesting off a NGUI event
		yield return null;

		ColouringManager.ColouringManagerState initialState = TypedSingleton<ColouringManager>.Instance.currentState;
		ColouringManager.ColouringManagerState requiredState = SceneManager.GetColouringManagerStateFromSceneId(TypedSingleton<SceneManager>.Instance.currentlySelectedScene);

		// Panels built for another state are destroyed and the field nulled, so the null check
		// after initialisation builds fresh panels for the required state.
		if (initialState != requiredState) {

			if (TypedSingleton<ColouringManager>.Instance.instantiatedPropertyPanels) {
				GameObject.Destroy(TypedSingleton<ColouringManager>.Instance.instantiatedPropertyPanels.gameObject);
				TypedSingleton<ColouringManager>.Instance.instantiatedPropertyPanels = null;
			}
		}

		// Initialisation must finish before the panels are read or built below.
		yield return StartCoroutine(TypedSingleton<ColouringManager>.Instance.InitColouringManager(requiredState, false));
		// A nextPanel named GameplayPanelAR is kept as is, and no property panels are built for
		// it.
		if (nextPanel == null || nextPanel.name != "GameplayPanelAR") {
			Transform uirootTransform = NGUITools.FindInParents<UIRoot>(this.transform).transform;

			// Takes the first child of the UIRoot's first child as the anchor that receives the
			// streamed panels.
			Transform uiMainAnchorTransform = uirootTransform.GetChild(0).GetChild(0);
			if (TypedSingleton<ColouringManager>.Instance.instantiatedPropertyPanels == null) {
				// There is no previous gameplay UI currently instantiated
				// Instantiate it
				GameObject propertyPanelPrefab = ColouringManager.GetAsset("!!" + requiredState + "StreamedPanels") as GameObject;

				GameObject instantiatedPropertyPanels = NGUITools.AddChild(uiMainAnchorTransform.gameObject, propertyPanelPrefab);

				instantiatedPropertyPanels.AddComponent<EditorLoadBundleShaders>();
				FingerPainting[] newFingerPaintings = instantiatedPropertyPanels.GetComponentsInChildren<FingerPainting>(true);
				// Only the first FingerPainting found, inactive ones included, is made the
				// instance.
				newFingerPaintings[0].SetInstance();

				TypedSingleton<ColouringManager>.Instance.instantiatedPropertyPanels = instantiatedPropertyPanels.transform;
			}
			
			// The first GameplayPanel in the instantiated panels, active or not, becomes the
			// target of the switch.
			GameplayPanel gp = TypedSingleton<ColouringManager>.Instance.instantiatedPropertyPanels.GetComponentsInChildren<GameplayPanel>(true)[0];

			nextPanel = gp.GetComponent<UIPanel>();
		}

		if(supportsPictureToCheckIfPainted) {
			ColouringManager.PictureId pictureToCheckIfPaintedForSeason = GetFinalPictureToCheckIfPainted();
			// A missing coloured texture means this picture has not been painted, so it is
			// selected up front.
			if (!TypedSingleton<ColouringManager>.Instance.GetColouredTexture(pictureToCheckIfPaintedForSeason)) {
				var instantiatedPanels = TypedSingleton<ColouringManager>.Instance.instantiatedPropertyPanels.GetComponentsInChildren<UIPanel>(true);
				// Single throws unless exactly one panel's name starts with "!PaintingPanel".
				UIPanel paintingPanel = instantiatedPanels.Where(x => x.name.StartsWith("!PaintingPanel") ).Single();
				paintingPanel.GetComponentsInChildren<FingerPainting>(true)[0].OnSelectPicture(pictureToCheckIfPaintedForSeason);
				nextPanel = paintingPanel;
			}
		}

		// This runs only once nextPanel has taken its final value above.
		base.OnClick();

		if (hideActivityViewWhenDone) {
			AndroidNativeUtility.HidePreloader();
		}
		// Input returns last, after the switch and any preloader hiding.
		SetUICameraEnable(cameraToReEnable, true);
	}
}

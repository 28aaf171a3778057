/*
 * Chooses a painting panel prefab from the currently selected scene, adds it as a child, and
 * passes the chosen picture id to that panel's FingerPainting. Disabling the object destroys every
 * child it spawned.
 */
using UnityEngine;

public class LoadPaintingPanel : MonoBehaviour
{
	public GameObject paintingPanelDoc;
	public GameObject paintingPanelMickey;
	public GameObject paintingPanelCreativity;
	public GameObject paintingPanelSofia;
	public FingerPainting creativityFingerpainting;
	
	private ColouringManager.PictureId pictureId;
	
	public void SetPictureId(ColouringManager.PictureId id)
	{
		pictureId = id;
		
		GameObject panel;
		// Doc scenes get the Doc panel and Sofia scenes the Sofia panel. Any other scene gets the
		// Mickey panel. The creativity panel is never chosen here.
		if(TypedSingleton<SceneManager>.Instance.currentlySelectedScene == SceneManager.SceneId.DocER || TypedSingleton<SceneManager>.Instance.currentlySelectedScene == SceneManager.SceneId.DocWR) 
			panel = paintingPanelDoc;
		else if(TypedSingleton<SceneManager>.Instance.currentlySelectedScene == SceneManager.SceneId.SofiaBedroom || TypedSingleton<SceneManager>.Instance.currentlySelectedScene == SceneManager.SceneId.SofiaLab)
			panel = paintingPanelSofia;
		else
			panel = paintingPanelMickey;//default to regular
		
		GameObject instantiatedPanel = NGUITools.AddChild(gameObject, panel);

		// The panel prefab must have a direct child named "FingerPaintingPrefab" that carries a
		// FingerPainting.
		instantiatedPanel.transform.FindChild("FingerPaintingPrefab").gameObject.GetComponent<FingerPainting>().OnSelectPicture(pictureId);
		instantiatedPanel.SetActive(true);
	}
	
	
	void OnDisable()
	{
		foreach(Transform child in this.transform)
		{
			Destroy(child.gameObject);
		}
	}
}

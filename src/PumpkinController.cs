/*
 * Sets up a pumpkin model at start: it attaches a candle child and decides whether the pumpkin
 * counts as holding a candle. For models under the custom finger-painting hierarchy it also builds
 * nested, shrinking copies of the shell mesh that share one coloured material. Start runs the
 * candle logic and then SpawnShells, which creates the shared material that OnDestroy later
 * releases.
 */
using UnityEngine;
using System;

public class PumpkinController : MonoBehaviour {

	public GameObject candlePrefab;
	
	public bool hasCandle {get; set;}

    public Material shellMaterialTemplate;
    private Material shellMaterial;
    public float shellOffset = 0.005f;
    public int shellCount = 10;

	void Start()
	{
		// The picture id is looked up from the grandparent's name with an MMCH prefix; a name that
		// is no enum member throws ArgumentException, which is caught and logged.
		string sceneName = "MMCH" + transform.parent.parent.name;
        bool doNotDenyParent = false;
        ColouringManager.PictureId pictureId;

        try
        {
            pictureId = (ColouringManager.PictureId)Enum.Parse(typeof(ColouringManager.PictureId), sceneName);

            if (System.Enum.IsDefined(typeof(ColouringManager.PictureId), pictureId)
                && TypedSingleton<ColouringManager>.Instance
                && TypedSingleton<ColouringManager>.Instance.GetColouredTexture(pictureId))
            {
                doNotDenyParent = false;
            }
        }
        catch (ArgumentException)
        {
            Debug.Log("Model name does not correspond to PictureId: " + sceneName);
        }
		GameObject candle = NGUITools.AddChild(gameObject, candlePrefab);
		NGUITools.SetChildLayer(candle.transform, LayerMask.NameToLayer("RevealEffect"));

        string pumpkinName = NGUITools.GetHierarchy(gameObject);
        // Only pumpkins B and C in the Halloween garden get hasCandle false and lose the candle's
        // LightMover bone.
        if (pumpkinName.Contains("Halloween/GardenPumpkinB") || pumpkinName.Contains("Halloween/GardenPumpkinC"))
        {
            doNotDenyParent = true;
			
			// Find light emitter.
			Transform bone = FingerPainting.SearchHierarchyForBone (candle.transform, "LightMover");
			if (bone != null)
			{
				Destroy(bone.gameObject);
			}
		}

		SceneManager.SceneId currentScene = TypedSingleton<SceneManager>.Instance.currentlySelectedScene;
		// In the three clubhouse scenes the candle object is removed again; hasCandle is not
		// changed by this.
		if(currentScene == SceneManager.SceneId.MMCHLivingRoom || currentScene == SceneManager.SceneId.MMCHKitchen || currentScene == SceneManager.SceneId.MMCHGarden)
		{
			Destroy(candle.gameObject);
		}

        hasCandle = !doNotDenyParent;
        SpawnShells();
    }

    private void SpawnShells()
    {
        string hierarchy = NGUITools.GetHierarchy(gameObject);
        if (!hierarchy.Contains("FingerPainitingModels"))
        {
            // HACK: ONLY FOR NEW CUSTOM PUMPKINS
            return;
        }
        
        Transform childMesh = transform.Find("Pumkin_mesh");
        Transform innerMesh = transform.Find("PumpkinInner");
        Vector3 newScale = childMesh.localScale;

        // A fresh material from the template, owned by this component and destroyed in OnDestroy;
        // it takes the colouring texture of the first source material whose name contains _Front_.
        shellMaterial = new Material(shellMaterialTemplate);
        Material[] sourceMaterials = childMesh.GetComponent<MeshRenderer>().materials;
        foreach (Material mat in sourceMaterials)
        {
            // HACK: Using "_Front_" to identify main texture material.
            if (mat.name.Contains("_Front_"))
            {
                var previousShellTexture = mat.GetTexture("_ColouringTex");

                shellMaterial.SetTexture("_ColouringTex", previousShellTexture);
                break;
            }
        }

        for (int count = 0; count < shellCount; ++count)
        {
            // Scale shrinks cumulatively per shell: with localScale 1, shellOffset 0.005 and 10
            // shells, the copies run 0.995, 0.990 down to 0.95, and the inner mesh then gets that
            // last 0.95.
            newScale -= new Vector3(shellOffset, shellOffset, shellOffset);
            GameObject newShell = NGUITools.AddChild(gameObject, childMesh.gameObject);
            newShell.transform.localScale = newScale;
            newShell.transform.localPosition = childMesh.localPosition;
            newShell.transform.localRotation = childMesh.localRotation;

            Renderer rend = newShell.GetComponent<Renderer>();
            Material[] newMaterials = rend.materials;
            for (int matCount = 0; matCount < newMaterials.Length; ++matCount)
            {
                 Material mat = newMaterials[matCount];

                // HACK: Using "_Front_" to identify main texture material.
                if (mat.name.Contains("_Front_"))
                {
                    // Every _Front_ slot on each copy points to the one shared shellMaterial, so
                    // all layers show the same colouring.
                    newMaterials[matCount] = shellMaterial;
                }
            }

            rend.materials = newMaterials;
        }

        innerMesh.localScale = newScale;

    }

    void OnDestroy()
    {
        if (shellMaterial)
        {
            Destroy(shellMaterial);
            shellMaterial = null;
        }
    }
}

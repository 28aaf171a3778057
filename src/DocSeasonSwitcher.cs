/*
 * Swaps the paintable renderer to the winter material on Awake when the update manager reports the
 * Winter update as active.
 */
using UnityEngine;

public class DocSeasonSwitcher : MonoBehaviour {

    public Renderer paintableRenderer;
    public Material winterMaterial;

    private void Awake()
    {
        if (MMCHUpdateManager.instance && MMCHUpdateManager.instance.currentActiveUpdate == MMCHUpdateManager.UpdateName.Winter)
        {
            paintableRenderer.material = winterMaterial;
        }
    }
}

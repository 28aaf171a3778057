/*
 * When this object is disabled, deactivates each listed panel, skipping null entries.
 */
using UnityEngine;

public class DisableDependentPanelsWhenDisabled : MonoBehaviour {

	public UIPanel[] dependentPanels;

    void OnDisable() {
        foreach (UIPanel dependentPanel in dependentPanels) {
            if (dependentPanel != null) {
                dependentPanel.gameObject.SetActive(false);
            }
        }
    }
}

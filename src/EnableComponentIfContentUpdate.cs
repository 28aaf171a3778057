using UnityEngine;

public class EnableComponentIfContentUpdate : MonoBehaviour {
	
	public MMCHUpdateManager.UpdateName activeInUpdate;
	public bool invert; //Instead of if in update, disable, do vice-versa: if in update, enable, else disable.
	public UITexture enableMe; 


	void OnEnable () {
		// Without an update manager instance, enableMe keeps whatever state it already had.
		if ( MMCHUpdateManager.instance != null ) {

			var enable = activeInUpdate == MMCHUpdateManager.instance.currentActiveUpdate;
			if (invert) { 
				enable = !enable;
			}
			enableMe.enabled = enable;
		}
	}
}

using UnityEngine;

/// <summary>
/// Workaround! Since I already have the email selected pages button script (PrintSelectedPages ) hooked up to an object.
/// </summary>
public class EmailSelectedPages : MonoBehaviour {

	/// <summary>
	/// Runs on each enable, then deactivates its own object; an empty selection makes the [0] index
	/// throw.
	/// </summary>
	private void OnEnable() {
		//Convert to what PrintSelectedPages is expecting.
		string[] continuesToWorkaround = PrintSelectedPagesOnClick.GetSelectedColouringBookNames( transform );
		string nameMeantForOtherPartOfSystem = PrintSelectedPagesOnClick.GetFullFileNameFromBookName( continuesToWorkaround[0] ); //Needs to be names only.

		//Invalidate self.
		this.gameObject.SetActive( false );
	}

}

/*
 * Whenever the holder is enabled, this resets it to the book list and hides the expected texture.
 * It plays the any-page reminder on first init; otherwise it plays the help prompt and shows the
 * back button.
 */
using UnityEngine;

public class ARHelperHolderSetup : MonoBehaviour {

	public bool firstInit;
	public GameObject ExpectedTexture;
	public UIPanel bookMenu;
	public UIPanel pageMenu;
	public GameObject backButton;

	void OnEnable () {

		bookMenu.gameObject.SetActive(true);
		pageMenu.gameObject.SetActive(false);

		// When no expected texture is assigned, it falls back to the one held by the gameplay UI.
		if (ExpectedTexture == null) ExpectedTexture = FindObjectOfType<ARGameplayUI>().ExpectedTexture;
		if (ExpectedTexture) ExpectedTexture.gameObject.SetActive (false);

		FindObjectOfType<PlayAudioFromList>().clipType = eARAudioPromptType.eARAPT_AnyPageReminder;

		if (!firstInit){
			backButton.SetActive(true);
			FindObjectOfType<PlayAudioFromList>().clipType = eARAudioPromptType.eARAPT_Help;
		}
		else
			backButton.SetActive(false);
	}

}

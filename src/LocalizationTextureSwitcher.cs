/*
 * Swaps the UITexture's texture for the one whose language matches the current localization.
 * English, or a language with no match, keeps the assigned texture.
 */
using UnityEngine;


[System.Serializable]
public class LanguageTexture {
	public Texture texture;
	public string language;
}

public class LocalizationTextureSwitcher : MonoBehaviour {
	
	public LanguageTexture[] languageTextures;

	// Use this for initialization
	void Start () {
		if(Localization.language != "English")
		{
			foreach(LanguageTexture tex in languageTextures)
			{
				if(tex.language == Localization.language)
				{
					GetComponent<UITexture>().mainTexture = tex.texture;
					// The first matching entry wins.
					break;
				}
			}
		}
	}
}

using UnityEngine;

/// <summary>
/// Class to manage sticker button.
/// </summary>
public class StickerButton : MonoBehaviour 
{
    #region MonoBehaviour lifecycle
    /// <summary>
    /// Initializes this instance.
    /// </summary>
	void Start () 
	{	
	}
	
    /// <summary>
    /// This function is called on every frame.
    /// </summary>
	void Update () 
	{
	}
    #endregion
}

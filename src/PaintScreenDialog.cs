using UnityEngine;

/// <summary>
/// when the paint scene is first loaded play the first time clips.
/// </summary>
public class PaintScreenDialog : MonoBehaviour
{
    public AudioClip[] firstTimeClips;
    private string firstTimeSaveString = "PaintScreenFirstTimeDialog";
    
    void OnEnable()
    {
        // play dialogue
        if (PlayerPrefs.GetInt(firstTimeSaveString, 0) == 0)
        {
            NGUITools.PlayDialogRandom(firstTimeClips);
            PlayerPrefs.SetInt(firstTimeSaveString, 1);
        }
    }
}

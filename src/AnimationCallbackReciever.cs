using UnityEngine;

public class AnimationCallbackReciever : MonoBehaviour {

    /// <summary>
    /// Target for an animation event; it only logs the finished animation's name.
    /// </summary>
    public void FaceAnimationFinishedCallback(string animationName)
    {
        Debug.Log("Face anim finished: " + animationName);
    }
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

/*
 * On each press down, restarts a swing of the handle out to zRotation and back, then asks the
 * CupcakeController to drain its bowl. The swing plays even when the controller ignores the pull.
 */
using UnityEngine;

public class CupcakeHandle : MonoBehaviour {
    public float zRotation = -22;
    public float rotTime = 1f;
    public CupcakeController cupcakes;

	// Use this for initialization
	void Start () {
	
	}
    void OnPress(bool isPressed) {
        if (!isPressed)
            return;

        // Killing running tweens and zeroing the rotation makes repeated presses start from rest
        // instead of stacking swings.
        Go.killAllTweensWithTarget(this.transform);
        transform.localRotation = Quaternion.identity;
        var cfg = new TweenConfig()
            .rotation(new Vector3(0, 0, zRotation),true)
            .setIterations(2, LoopType.PingPong);


        var chain = new TweenChain()
            .append(new Tween(transform, rotTime, cfg));
        chain.play();

        cupcakes.OnActivateArm();
    }

}

using UnityEngine;

public class IronmanFlamesController : MonoBehaviour {

    public float flameScale;
    public bool isFoot;
    Animator anim;

	// Use this for initialization
	void OnEnable () {
	
	}

    void Start()
    {
        // The Animator may sit on this object or any parent.
        anim = GetComponentInParent<Animator>();
    }
	
	// Update is called once per frame
	void Update () 
    {
        // The Animator must define a float parameter with this name.
        string animId = isFoot ? "Feet" : "Hands";
        flameScale = anim.GetFloat(animId);
        flameScale = Mathf.Max(0.001f, flameScale); // this shouldn't normally be 0 and you get weird behaviour setting it
	    transform.localScale = new Vector3(flameScale, flameScale, flameScale);
	}
}

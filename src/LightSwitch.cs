using UnityEngine;

public class LightSwitch : MonoBehaviour {
	public mset.Sky sky;
	
	private bool isOn = true;
	private float maxIntensity;
	private float minIntensity = 0.1f;
	
	// Use this for initialization
	void OnEnable()
	{
		// Read only while lit: a sky left dimmed is not taken as the maximum.
		if (isOn)
			maxIntensity = sky.masterIntensity;
        EasyTouch.On_SimpleTap += OnSimpleTap;
	}

    void OnDisable()
    {
        EasyTouch.On_SimpleTap -= OnSimpleTap;
    }

    void OnSimpleTap( Gesture g )
    {
		if (!g.pickObject) return;
        if (g.pickObject != gameObject) return;
        
		ToggleLight();
	}
	
	/// <summary>
	/// Switches between the stored maximum and 0.1. Apply() is needed for the new intensity to take
	/// effect.
	/// </summary>
	void ToggleLight ()
	{
		isOn = !isOn;
		if(isOn)
		{
			sky.masterIntensity = maxIntensity;
		}
		else
		{
			sky.masterIntensity = minIntensity;
		}
		sky.Apply();
	}
}

/*
 * Flickers a light by scaling its starting color each frame with a sine wave centred on bases,
 * offset by a random phase and small jitter.
 */
using UnityEngine;

public class CandleLight : MonoBehaviour {

	public float bases = 2;
	public float amplitude = 0.1f;
	public float frequency = 2.4f;
	
	float phase = 0;
	
	private Color originalColor;
	
	// Use this for initialization
	void Start () {
		phase = Random.Range(0.0f, 1.0f);
		
		originalColor = transform.GetComponent<Light>().color;
	}
	
	// Update is called once per frame
	void Update () {
		transform.GetComponent<Light>().color = originalColor*EvalWave();
	}

	public float EvalWave () {
		float x = (Time.time + phase + Random.Range(0.0f, .1f))*frequency;
		float y = 0;
	
		// Normalize to [0..1[
		x -= Mathf.Floor(x);
		
		y = Mathf.Sin(x * 2 * Mathf.PI);
		// With the defaults, the color multiplier stays between 1.9 and 2.1.
		float result = (y*amplitude)+bases;
		return result;
	}
}

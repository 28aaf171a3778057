/*
 * Declares a MonoBehaviour whose OnEnable, Awake and Start have empty bodies.
 */
using UnityEngine;

public class FirstAwakeComponent : MonoBehaviour {
		
	void OnEnable() {
	}
	void Awake() {
	}
	void Start()
	{
	}
}

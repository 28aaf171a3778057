/*
 * Places a hidden squeaker pickup at a random locator and hides it once it has been found. Tapping
 * its collider plays a sound, records "FoundSqueaker" in PlayerPrefs so later loads skip
 * placement, and fixes Marvin if the player has already talked to him. If Marvin is already fixed,
 * or the flag is already set, the squeaker is hidden at Start.
 */
using UnityEngine;

public class MarvinSqueaker : MonoBehaviour {

	public static MarvinSqueaker instance;
	public Transform[] squeakerLocators;
	public GameObject squeakerCollider;
	
	/// <summary>
	/// Set on the first accepted tap, so later taps on the same collider do nothing.
	/// </summary>
	private bool isClicked = false;
	private bool isFound = false;
	
	public AudioClip squeakClip;
	
	void Awake()
	{
		instance = this;
	}
	
	void OnEnable()
	{
		EasyTouch.On_SimpleTap += OnTap;
	}
	
	void OnDisable()
	{
		EasyTouch.On_SimpleTap -= OnTap;
	}
	public void FoundSqueaker()
	{
		squeakerCollider.GetComponent<Collider>().enabled = false;
		squeakerCollider.GetComponent<Renderer>().enabled = false;
		PlayerPrefs.SetInt("FoundSqueaker", 1);
		isFound = true;
	}
	public bool GetIsFound()
	{
		return isFound;
	}
	void Start()
	{
		if(MarvinSL_GameController.instance.GetIsMarvinFixed() == false && PlayerPrefs.GetInt("FoundSqueaker", 0) == 0)
		{
			// Random.Range with int bounds excludes the maximum, so the index runs from 0 to
			// Length-1.
			squeakerCollider.transform.position = squeakerLocators[Random.Range(0, squeakerLocators.Length)].position;
		}
		else
		{
			FoundSqueaker();
		}
	}
	
	protected virtual void OnTap(Gesture gesture)
	{
		if(!gesture.pickObject)
			return;
		
		if(gesture.pickObject != squeakerCollider.gameObject)
			return;

		if(!isClicked)
		{
			isClicked = true;
			NGUITools.PlaySound(squeakClip);
			FoundSqueaker();
			if(MarvinSL_GameController.instance.GetTalkedToMarvin())
			{
				MarvinSL_GameController.instance.FixMarvin();
			}
		}
	}
	
	
}

/*
 * When SofiaHome.isPremium is false, hides this object and adds a Resources-loaded button prefab
 * under the same parent at the same position.
 */
using UnityEngine;

public class ContainerButtonReplacement : MonoBehaviour
{
	public string pathToButtonPrefab;
	// Use this for initialization
	void Awake ()
	{
		if(SofiaHome.isPremium == false)
		{
			GameObject freeButton = NGUITools.AddChild(transform.parent.gameObject, Resources.Load<GameObject>(pathToButtonPrefab));
			freeButton.transform.position = transform.position;
			gameObject.SetActive(false);
		}
	}
}

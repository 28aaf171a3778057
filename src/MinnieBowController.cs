/*
 * In LateUpdate, after animation, shrinks Minnie's bow joint to 0.001 scale each frame that the
 * Halloween update is active.
 */
using UnityEngine;

public class MinnieBowController : MonoBehaviour
{
	private Transform bowTransform;
	
	void Start()
	{
		bowTransform = FingerPainting.SearchHierarchyForBone(transform, "N:Bow_joint");
	}
	
	void LateUpdate()
	{
		if(MMCHUpdateManager.instance && MMCHUpdateManager.instance.currentActiveUpdate == MMCHUpdateManager.UpdateName.Halloween)
		{
			bowTransform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
		}
	}
}

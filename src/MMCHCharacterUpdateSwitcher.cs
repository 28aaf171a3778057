/*
 * In Awake, swaps a character's skinned mesh and materials for the active seasonal update's
 * replacement, remaps that mesh's bones onto the character's own bones by name, and copies costume
 * accessory groups under the head bone. Without an MMCHUpdateManager, the inspector's
 * desiredSeason is used instead. Season None, or a missing replacement or accessory root, leaves
 * the character unchanged.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MMCHCharacterUpdateSwitcher : MonoBehaviour 
{
	public SkinnedMeshRenderer meshRenderer;
	public SkinnedMeshRenderer[] replacementMeshRenderers;
	public Transform[] accessoryHierarchyRoots;
	
	//overrides
	public SkinnedMeshRenderer[] additionalSkinnedMeshRenderers;
	
	//a new head bone
	public Transform headBone;
	
	public MMCHUpdateManager.UpdateName desiredSeason = MMCHUpdateManager.UpdateName.Winter;
	
	void Awake()
	{
		if(MMCHUpdateManager.instance)
			desiredSeason = MMCHUpdateManager.instance.currentActiveUpdate;
		
		//if we have the original content, do nothing
		if(desiredSeason == MMCHUpdateManager.UpdateName.None)
			return;
		
		// The enum value indexes both arrays, so their entries must follow the enum's order.
		int seasonIndex = (int)desiredSeason;
		
		SkinnedMeshRenderer updatedMeshRenderer = replacementMeshRenderers[seasonIndex];
		Transform accessoryHierarchyRoot = accessoryHierarchyRoots[seasonIndex];
		
		//if any of these are null, do nothing
		if(updatedMeshRenderer == null || accessoryHierarchyRoot == null)
			return;
		
		meshRenderer.sharedMaterials = updatedMeshRenderer.sharedMaterials;
		meshRenderer.sharedMesh = updatedMeshRenderer.sharedMesh;
		
		List<Transform> transforms = new List<Transform>();
		
		Transform[] myBones = meshRenderer.bones;
		// The new bone list follows the replacement renderer's bone order, so the swapped mesh's
		// bone weights line up. SingleOrDefault yields null when no bone has that name and throws
		// when two do.
		foreach(Transform bone in updatedMeshRenderer.bones)
		{
			Transform newBone = bone;
			
			newBone = myBones.SingleOrDefault(n => n.name == newBone.name);
			transforms.Add(newBone);
		}
		
		meshRenderer.bones = transforms.ToArray();
		
		// Includes inactive transforms and the root itself. Every transform whose name contains
		// "Costume_Grp" is copied under the head bone.
		foreach(Transform accessory in accessoryHierarchyRoot.GetComponentsInChildren<Transform>(true))
		{
			if(accessory.name.Contains("Costume_Grp"))
			{
				GameObject newObj = NGUITools.AddChild(headBone.gameObject, accessory.gameObject);
				
				// Restores the source's local pose on the copy after it is added under the head
				// bone.
				newObj.transform.localPosition = accessory.transform.localPosition;
				newObj.transform.localRotation = accessory.transform.localRotation;
				newObj.transform.localScale = accessory.transform.localScale;
			}
		}
	}
}

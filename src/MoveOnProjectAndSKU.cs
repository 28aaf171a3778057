using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The offset is applied once, in Awake, on top of the scene position.
/// </summary>
public class MoveOnProjectAndSKU : MonoBehaviour {

	public List<BuildOptionData.Project> projects;
	public List<BuildOptionData.SKU> skus;	
	public Vector3 moveOffset;	
	public bool reverse;

	// Use this for initialization
	void Awake () {
		BuildOptionData.Project currProject = BuildOptionHolder.GetProject();	
		BuildOptionData.SKU currSKU = BuildOptionHolder.GetSKU();
		
		//if reverse is false you're moving if each list is empty or contains the current value
		if(!reverse)
		{				
			// An empty list matches every project or SKU.
			if(projects.Count == 0 || projects.Contains(currProject))
			{				
				if(skus.Count == 0 || skus.Contains(currSKU))
				{
					transform.position = transform.position + moveOffset;
				}				
			}
		}
		//if reverse is true you're moving only if neither list contains the current value
		else
		{	
			// In reverse mode an empty list never contains the value, so two empty lists always
			// move the object.
			if(!projects.Contains(currProject) && !skus.Contains(currSKU)) {
				transform.position = transform.position + moveOffset;
			}
		}
	}
}

using UnityEngine;

/// <summary>
/// Attaching this script will make it activate or deactivate the specified game object when clicked.
/// Ideally the object should return true in its Start() function if it starts deactivated.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	/// <summary>
	/// Object on which to operate.
	/// </summary>

	public GameObject target;

	/// <summary>
	/// What to set the active state to.
	/// </summary>

	public bool state = true;

	/// <summary>
	/// On click.
	/// </summary>

	void OnClick ()
	{
		// A null target does nothing. Each click sets the same state, so repeated clicks do not
		// toggle it.
		if (target != null)
			NGUITools.SetActive(target, state);
	}
}

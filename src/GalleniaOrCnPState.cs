using UnityEngine;

public class GalleniaOrCnPState : MonoBehaviour
{
	public static GalleniaOrCnPState instance = null;
	
	[SerializeField] bool isGalleniaModeInternal = false;
	public static bool isGalleniaMode {
		get {
			return false;
		}
		set {
			instance.isGalleniaModeInternal = value;
		}
	}
	public static readonly bool isGalleniaSKU = false;
	
	/// <summary>
	/// The last instance to wake wins; the isGalleniaMode setter needs it to be set.
	/// </summary>
	void Awake() {
		instance = this;
	}
}

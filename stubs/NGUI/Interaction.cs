// Stand-in for NGUI's interaction scripts (UIButton, UIButtonMessage, UIImageButton, UIPlaySound,
// UIKeyBinding, UIAnchor, UISpriteAnimation; an outside library, not served by any registry): they
// answer the touch messages that the host sends (OnClick, OnPress) as NGUI's do.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	// A button takes touches through its collider: disabling the button disables the collider.
	public bool isEnabled
	{
		get
		{
			var c = GetComponent<Collider>();
			return enabled && (c == null || c.enabled);
		}
		set
		{
			var c = GetComponent<Collider>();
			if (c != null)
			{
				c.enabled = value;
			}
			else
			{
				enabled = value;
			}
		}
	}
}

// When clicked, sends functionName, with the clicked object, to target (or to its own object).
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (enabled && !string.IsNullOrEmpty(functionName))
		{
			(target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}

// Shows pressedSprite on its sprite while pressed, normalSprite otherwise.
public class UIImageButton : MonoBehaviour
{
	public string normalSprite;
	public string pressedSprite;

	void OnPress(bool pressed)
	{
		var sprite = GetComponentInChildren<UISprite>();
		if (enabled && sprite != null)
		{
			sprite.spriteName = pressed ? pressedSprite : normalSprite;
		}
	}
}

// Plays its clip when clicked.
public class UIPlaySound : MonoBehaviour
{
	public AudioClip audioClip;

	void OnClick()
	{
		if (enabled)
		{
			NGUITools.PlaySound(audioClip);
		}
	}
}

// A key that presses and clicks the object, as a touch would.
public class UIKeyBinding : MonoBehaviour
{
	public KeyCode keyCode = KeyCode.None;

	void Update()
	{
		if (keyCode == KeyCode.None)
		{
			return;
		}
		if (Input.GetKeyDown(keyCode))
		{
			SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		}
		if (Input.GetKeyUp(keyCode))
		{
			SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
	}
}

// Keeps the object at the screen's centre moved by relativeOffset (in screen sizes), through the
// camera that draws its layer.
public class UIAnchor : MonoBehaviour
{
	public Vector2 relativeOffset = Vector2.zero;

	void Update()
	{
		var cam = NGUITools.FindCameraForLayer(gameObject.layer);
		if (cam == null)
		{
			return;
		}
		var p = cam.ScreenToWorldPoint(new Vector3(Screen.width * (0.5f + relativeOffset.x), Screen.height * (0.5f + relativeOffset.y), 0f));
		transform.position = new Vector3(p.x, p.y, transform.position.z);
	}
}

// NGUI flips its sprite through frames named in the atlas; atlases keep no frames here, so there
// is nothing to flip and Reset has no first frame to go back to.
public class UISpriteAnimation : MonoBehaviour
{
	public void Reset()
	{
	}
}

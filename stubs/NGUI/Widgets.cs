// Stand-in for NGUI's widgets (UIWidget, UISprite, UILabel, UITexture) and the atlas and font they
// draw from (an outside library, not served by any registry): they keep their state; no geometry is
// drawn here.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	Color mColor = Color.white;
	// The size in pixels, about the widget's centre (NGUI's default pivot).
	internal int width = 100;
	internal int height = 100;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	// NGUI rebuilds the widget's geometry; nothing is drawn here, so there is nothing to rebuild.
	public void MarkAsChanged()
	{
	}
}

// NGUI's common base of sprites and textures: the part of the image that is shown.
public class UIBasicSprite : UIWidget
{
	float mFillAmount = 1f;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}

public class UISprite : UIBasicSprite
{
	public UIAtlas atlas { get; set; }
	public string spriteName { get; set; }
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture { get; set; }
	public Material material { get; set; }
}

public class UILabel : UIWidget
{
	string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}
}

public class UIAtlas : MonoBehaviour
{
}

public class UIFont : MonoBehaviour
{
}

/*
 * Tracks wand charge in currentValue, kept within 0 to 1 by AddMagic. Each frame it draws the
 * charge as a partial fill, runs the scale tween once full, and plays a nag clip after nagDelay
 * seconds without the primary mouse button held.
 */
using UnityEngine;

public class MagicWandProgressBar : MonoBehaviour {

	UISprite colouredWand;
	UISprite greyWand;
	public float barCompleteAt = .81f;
	public AudioClip[] wandBecameChargedClips;
	public AudioClip wandBecameChargedSFX;
	bool isFirstTimePainting = false;

	public FingerPainting fingerPainting;
	public float currentValue;

	public TweenScale tweenScale;

	public float nagTime = 0f;
	public float nagDelay = 30.0f;
	public AudioClip[] mickeyNotFullNagClips;

	public void AddMagic(float delta)
	{
		// Only the call that crosses from below 1 to 1 or more plays the charged sound, so later
		// additions while full stay silent.
		if (currentValue < 1 && currentValue + delta >= 1)
		{
			bool isClubhouse = SceneManager.SceneId.MMCHGarden != TypedSingleton<SceneManager>.Instance.currentlySelectedScene;

			if (isFirstTimePainting)
			{
				Debug.Log("This should not play after the first time...");
				NGUITools.PlayDialogRandom(wandBecameChargedClips);
			}

			NGUITools.PlaySound(wandBecameChargedSFX);
		}

		currentValue += delta;
		currentValue = Mathf.Clamp(currentValue, 0, 1);
	}

	void Start () 
	{
		// Charged dialogue plays only for the Doc picture when no coloured texture has been stored
		// for it yet.
		isFirstTimePainting = (fingerPainting.pictureId == ColouringManager.PictureId.Doc && TypedSingleton<ColouringManager>.Instance.GetColouredTexture(fingerPainting.pictureId) == null);
		colouredWand = transform.Find("ColouredWand").GetComponent<UISprite>();
		greyWand = transform.Find("GreyWand").GetComponent<UISprite>();
		tweenScale = GetComponent<TweenScale>();
	}

	void Update () 
	{
		// The fill tops out at barCompleteAt until full, e.g. charge 0.5 with 0.81 gives 0.405,
		// then jumps to 1.
		float colouredWandFillAmount = barCompleteAt * currentValue;

		// truncate to binary if we're beyond the point in which a wand stroke will change the sprite
		if (currentValue >= 1f)
			colouredWandFillAmount = 1f;

		colouredWand.fillAmount = colouredWandFillAmount;

		bool wandIsCharged = currentValue >= 1f;

		tweenScale.enabled = wandIsCharged;

		nagTime += Time.deltaTime;

		if (Input.GetMouseButton(0))
			nagTime = 0;

		if (nagTime > nagDelay)
		{
			nagTime = 0;
			NGUITools.PlayDialogRandom (wandIsCharged ? wandBecameChargedClips : mickeyNotFullNagClips);
		}
	}
}

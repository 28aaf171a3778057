/*
 * Runs the home screen's voiced intro as one coroutine: a greeting clip, then a help prompt that
 * alternates between season arrows and room suggestions, a one-time visual highlight for whichever
 * prompt plays, and finally an endless nag loop. Static fields carry state between instances, so
 * the greeting alternation, the prompt alternation and the once-only highlights persist across
 * screen visits. hasButtonAlreadyBeenPressed is reset on Start and checked after the greeting, so
 * other code can skip the help prompt by setting it.
 */
using UnityEngine;
using System.Collections;

public class MMCHHomeScreenHighlight : MonoBehaviour {

	public AudioClip[] whereToVisit; // array of dialogue clips to be taken at random
	public AudioClip[] tapArrowsToChangeSeason; // another array of dialogue clips to be taken at random
	
	public float LivingRoomDelay;
	public float LivingRoomHold;

	public float KitchenDelay;
	public float KitchenHold;

	public float GardenDelay;
	public float GardenHold;

	public float arrowsDelay;
	public float arrowsHold;


	/// <summary>
	/// Flips after each played help prompt, so the first visit plays the season-arrow prompt, the
	/// next the room prompt, and so on.
	/// </summary>
	private static bool playSeasonHelpDialogue = true; // high-scope memory to alternate between clips
	
	public UISprite livingRoomHighlight;
	public UISprite kitchenHighlight;
	public UISprite gardenHighlight;

	public float nagTime = 30.0f;
	public AudioClip[] nagClips;
	static bool haveWePlayedRoomHighlight;
	static bool haveWePlayedSeasonHighlight;

	public AudioClip[] hiEverybodyClips;
	/// <summary>
	/// Toggles between 0 and 1 on each Start, so hiEverybodyClips needs at least two entries and
	/// greetings alternate.
	/// </summary>
	static int dialogueIndex = 0;

	static bool audioHasBeenChecked = false;
	public GameObject audioDisabledPopup;

	public static bool hasButtonAlreadyBeenPressed = false;

	public AudioClip hiEverybodyHalloween;
	public AudioClip hiEverybodyHalloweenOct30;
	public AudioClip hiEverybodyHalloweenOct31;

	public AudioClip hiEverybodyWinter;

	private IEnumerator Start ()
	{
		hasButtonAlreadyBeenPressed = false;

		if (!audioHasBeenChecked)
		{
			int volumeMuted = 0;
			audioHasBeenChecked = true;
			if (volumeMuted != 0)
			{
				audioDisabledPopup.gameObject.SetActive(true);
			}
		}

		AudioClip hiEveryBodyClip = hiEverybodyClips[dialogueIndex];
		dialogueIndex = 1-dialogueIndex;

		// Seasonal greetings override the alternating one, though the index has already advanced;
		// Halloween also picks day-specific variants on two days of its month.
		if (MMCHUpdateManager.instance.currentActiveUpdate == MMCHUpdateManager.UpdateName.Halloween)
		{
			hiEveryBodyClip = hiEverybodyHalloween;

			System.DateTime today = System.DateTime.Now.Date;
			if (today.Month == 10 && today.Day == 31)
				hiEveryBodyClip = hiEverybodyHalloweenOct31;
			else if (today.Month == 10 && today.Day == 30)
				hiEveryBodyClip = hiEverybodyHalloweenOct30;
		}

		if (MMCHUpdateManager.instance.currentActiveUpdate == MMCHUpdateManager.UpdateName.Winter)
		{
			hiEveryBodyClip = hiEverybodyWinter;
		}

		NGUITools.PlayDialog (hiEveryBodyClip);
		// Waits one second past the greeting before checking whether a button press should skip
		// the help prompt.
		yield return new WaitForSeconds (hiEveryBodyClip.length + 1f);
		
		if (!hasButtonAlreadyBeenPressed)
		{
			NGUITools.PlayDialogRandom(playSeasonHelpDialogue ? tapArrowsToChangeSeason : whereToVisit);

			if (playSeasonHelpDialogue && !haveWePlayedSeasonHighlight)
			{
				haveWePlayedSeasonHighlight = true;
				UIPanel homeScreenPanel = NGUISwitchMenu.FindPanelShownInPanelToolInParents(this.gameObject);
				// The next-season arrow is flashed by showing its pressed sprite from arrowsDelay
				// until arrowsHold seconds later, then restoring its normal sprite.
				UIImageButton nextUpdateImageButton = FingerPainting.SearchHierarchyForBone(homeScreenPanel.transform, "UpdateNext").GetComponent<UIImageButton>();
				UIImageButton prevUpdateImageButton = FingerPainting.SearchHierarchyForBone(homeScreenPanel.transform, "UpdatePrev").GetComponent<UIImageButton>();

				yield return new WaitForSeconds(arrowsDelay);

				if (nextUpdateImageButton != null)
					nextUpdateImageButton.GetComponentInChildren<UISprite>().spriteName = nextUpdateImageButton.pressedSprite;

				yield return new WaitForSeconds(arrowsHold);

				if (nextUpdateImageButton != null)
					nextUpdateImageButton.GetComponentInChildren<UISprite>().spriteName = nextUpdateImageButton.normalSprite;
			}

			else if (!playSeasonHelpDialogue && !haveWePlayedRoomHighlight)
			{
				haveWePlayedRoomHighlight = true;

				// Rooms light in turn, e.g. all delays 1 and holds 2 give the living room at 1 to
				// 3 s, the kitchen at 4 to 6 s and the garden at 7 to 9 s after the prompt starts.
				yield return new WaitForSeconds(LivingRoomDelay);
				livingRoomHighlight.enabled = true;
				yield return new WaitForSeconds(LivingRoomHold);
				livingRoomHighlight.enabled = false;

				yield return new WaitForSeconds(KitchenDelay);
				kitchenHighlight.enabled = true;
				yield return new WaitForSeconds(KitchenHold);
				kitchenHighlight.enabled = false;
				
				yield return new WaitForSeconds(GardenDelay);
				gardenHighlight.enabled = true;
				yield return new WaitForSeconds(GardenHold);
				gardenHighlight.enabled = false;
			}

			playSeasonHelpDialogue = !playSeasonHelpDialogue;
		}

		// Plays a random nag clip every nagTime seconds until the object is deactivated or
		// destroyed.
		while (true)
		{
			yield return new WaitForSeconds(nagTime);
			NGUITools.PlayDialogRandom (nagClips);
		}
	}

}

/*
 * Handles taps on this object or its children: it changes the room when unlocked, otherwise opens
 * the buy-packs prompt. Unlock status is checked on each enable, and the tap handler is subscribed
 * only while enabled.
 */
using UnityEngine;

public class RoomChangeCollider : MonoBehaviour {
	private bool isRoomUnlocked = false;

	void OnEnable()
	{
		EasyTouch.On_SimpleTap += On_SimpleTap;

		if (StoreIAPManager.Instance != null) 
		{
			if ((StoreIAPManager.Instance.isPurchased(StoreIAPManager.IAP.DocExamRoom) 
				&& StoreIAPManager.Instance.isPurchased(StoreIAPManager.IAP.DocWaitRoom)) 
				|| StoreIAPManager.Instance.isPurchased(StoreIAPManager.IAP.BuyAllPlaysets)
				|| StoreIAPManager.Instance.isPurchased(StoreIAPManager.IAP.BuyAll6Playsets))
			{
				isRoomUnlocked = true;
			} 
		} else
		{
			// Without a store manager, the room counts as unlocked.
			isRoomUnlocked = true;
		}
	}

	void OnDisable()
	{
		EasyTouch.On_SimpleTap -= On_SimpleTap;

	}

	private void On_SimpleTap(Gesture g)
	{
		if (g.pickObject == null || DocSL_GameController.instance.GetIsOnStool()) {
			return;
		}
		if (NGUITools.IsChild (transform, g.pickObject.transform) == true) {
			
			if (!isRoomUnlocked)
			{
				StoreIAPManager.Instance.ShowBuyPacksPrompt();
				return;
			}
			
			ExamRoomCamera.instance.ChangeRoom();
		}

	}
}

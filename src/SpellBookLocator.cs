/*
 * Starts the book interaction whenever Sofia's collider enters or stays in this trigger while the
 * spellbook is active. Repeated calls are absorbed by isBookTriggered.
 */
using UnityEngine;

public class SpellBookLocator : MonoBehaviour {

	public Collider sofiaCollider;

	void OnTriggerEnter(Collider other)
	{
		if (other == sofiaCollider && SpellManager.Instance.spellbookActive)
			SofiaSL_GameController.Instance.StartBookInteraction();
	}

	void OnTriggerStay(Collider other)
	{
		if (other == sofiaCollider && SpellManager.Instance.spellbookActive)
			SofiaSL_GameController.Instance.StartBookInteraction();
	}
}

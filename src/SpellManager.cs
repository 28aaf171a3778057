/*
 * Runs spellbook spells as a singleton. ActivateSpellBook turns the spell tap targets on or off,
 * and ends the book interaction when turned off. A tap on target i preps spell i: it fires the
 * wand-cast trigger, plays dialog, moves the camera and picks the effect. The controller later
 * calls CastSpell through WandCast, which starts the ShowSpell coroutine. spellActive blocks
 * further taps until that coroutine finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpellManager : MonoBehaviour {

    public static SpellManager Instance;
    /// <summary>
    /// Parallel to spellDialog, spellEffects and spellReactions. The index of the tapped collider
    /// selects the entry in each array, so their orders must match.
    /// </summary>
    public GameObject[] spellColliders;
    public GameObject[] spellEffects;

    public bool spellbookActive;
    public bool spellActive;

    public AudioClip[] spellDialog;
    public AudioClip[] castSFX;

    [System.Serializable]
    public class NestedDialog {
        public AudioClip[] clips;
    }

    public NestedDialog[] spellReactions;

    GameObject activeSpell;
    int activeSpellIndex;

    void Awake()
    {
        Instance = this;
    }

	void OnEnable () {
        EasyTouch.On_SimpleTap += On_SimpleTap;

    }


	void OnDisable()
	{
		EasyTouch.On_SimpleTap -= On_SimpleTap;
	}

    public void ActivateSpellBook(bool isActive)
    {
        spellbookActive = isActive;
        if(!isActive)
        {
            SofiaSL_GameController.Instance.EndBookInteraction();
            for (int i = 0; i < spellColliders.Length; i++)
            {
                spellColliders[i].SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < spellColliders.Length; i++)
            {
                spellColliders[i].SetActive(true);
            }
        }
    }

	/// <summary>
	/// Handles Easy Touch taps.
	/// </summary>
	void On_SimpleTap (Gesture g)
	{
		// Null check
		if(!g.pickObject)
			return;

        // Taps are ignored while a spell is still playing out.
        if (spellActive)
            return;

        for (int i = 0; i < spellColliders.Length; i++)
        {
            // The loop does not stop at the first match, so a collider listed twice would prep
            // twice.
            if(g.pickObject == spellColliders[i])
            {
                PrepSpell(i);
            }
        }
	}

    void PrepSpell(int spellIndex)
    {
        spellActive = true;
        SofiaSL_GameController.Instance.Trigger_WandCast();
        NGUITools.PlayDialog(spellDialog[spellIndex]);
        SofiaCamera.instance.GetComponent<Animation>().Play("View BookFX");
        activeSpell = spellEffects[spellIndex];
        activeSpellIndex = spellIndex;
    }

    public void CastSpell()
    {
        // Only spells 0 and 1 get a random cast sound.
        if(activeSpellIndex == 0 || activeSpellIndex == 1)
        {
            NGUITools.PlaySoundRandom(castSFX);
        }
        // Started by name, so it can also be stopped by name.
        StartCoroutine("ShowSpell");
    }

    IEnumerator ShowSpell()
    {
        activeSpell.SetActive(true);
        if (activeSpell.GetComponent<Animation>()) {
            activeSpell.GetComponent<Animation>().Play();
        }
        foreach(ParticleSystem p in activeSpell.GetComponentsInChildren<ParticleSystem>())
        {
            p.Play();
        }
        // The sequence is 3 seconds of effect, the reaction line, 2 seconds, the camera move-in,
        // then 4 seconds, about 9 seconds in all before taps are accepted again.
        yield return new WaitForSeconds(3f);

        NGUITools.PlayDialogRandom(spellReactions[activeSpellIndex].clips);

        yield return new WaitForSeconds(2f);

        SofiaCamera.instance.GetComponent<Animation>().Play("sp_cl_spellBook move-in");

        yield return new WaitForSeconds(4f);
        activeSpell.SetActive(false);
        spellActive = false;
    }
}

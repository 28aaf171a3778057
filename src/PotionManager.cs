/*
 * Drives a three-tube potion mix. A tap on one of the tubes plays its pour sound, tube animation
 * and name dialogue; taps are ignored while any animation runs. Each PlayPour method plays its
 * pour particles and counts one addition. The first addition plays mixing dialogue. The second
 * schedules a random poof effect with its explosion sound, followed by a reaction line.
 */
using UnityEngine;
using System.Collections;

public class PotionManager : MonoBehaviour {

	Animation anim;
	/// <summary>
	/// These names are indexed in step with tubes, potionNameDialog and pourParticles, so tube 0
	/// plays TubeLeft.
	/// </summary>
	string[] animNames = new string[3] {"TubeLeft", "TubeCenter", "TubeRight"};
	public AudioClip[] pourSFX;
	public ParticleSystem[] pourParticles;
	public ParticleSystem[] poofParticles;
	public GameObject[] tubes;
	public AudioClip[] explosionSFX;
	int potionsAdded;
	public AudioClip[] potionNameDialog;
	public AudioClip[] mixingDialog;
	public AudioClip[] reactionDialog;

	void OnEnable()
	{
		EasyTouch.On_SimpleTap += On_SimpleTap;		
		anim = GetComponent<Animation>();
	}
	void OnDisable()
	{
		EasyTouch.On_SimpleTap -= On_SimpleTap;
	}
	
	void On_SimpleTap (Gesture g)
	{
		if (!g.pickObject) {
			return;
		}	
		if(anim.isPlaying)
		{
			return;
		}
		
		for(int i=0; i<tubes.Length; i++)
		{
			if(g.pickObject == tubes[i])
			{
				NGUITools.PlaySoundRandom(pourSFX);
				anim.Play(animNames[i]);
				NGUITools.PlayDialog(potionNameDialog[i]);
			}
		}
	}
	
	IEnumerator PlayPoof()
	{
		yield return new WaitForSeconds(1);
		// The count resets only after the first one-second wait, so another pour during that wait
		// starts a second poof.
		potionsAdded = 0;
		// One index picks both the particles and the explosion sound, so explosionSFX needs at
		// least as many entries as poofParticles.
		int poofIndex = Random.Range(0, poofParticles.Length);
		
		//0 clown, 1 bike mishap, 2 nose blowup, 3 monkey
		poofParticles[poofIndex].Play();
		NGUITools.PlaySound(explosionSFX[poofIndex]);
		yield return new WaitForSeconds(1);
		NGUITools.PlayDialogRandom(reactionDialog);
	}
	
	void AddToPotion()
	{
		potionsAdded ++;
		if(potionsAdded >= 2)
		{
			StartCoroutine("PlayPoof");
		}
		else
		{
			PlayMixingDialog();
		}
	}
	
	void PlayMixingDialog()
	{
		NGUITools.PlayDialogRandom(mixingDialog);
	}
	
	public void PlayPourLeft()
	{
		pourParticles[0].Play();
		AddToPotion();
	}
	
	public void PlayPourCenter()
	{
		pourParticles[1].Play();
		AddToPotion();
	}
	
	public void PlayPourRight()
	{
		pourParticles[2].Play();
		AddToPotion();
	}
}

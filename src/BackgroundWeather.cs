/*
 * Picks one weather look when the scene starts: an active Winter or Halloween update forces snow
 * or night, otherwise sunny, rainy or night is drawn at random. The choice retextures the
 * background and waiting-room plates, starts matching particles, and indexes the window dialogue
 * clips.
 */
using System;
using UnityEngine;

public class BackgroundWeather : MonoBehaviour
{
	public GameObject[] backgroundPlates;

	public Texture2D[] sunnyPlates;

	public Texture2D[] rainyPlates;

	public Texture2D[] snowyPlates;

	public Texture2D[] nightPlates;

	public Texture2D[] sunnyPlatesWR;

	public Texture2D[] rainyPlatesWR;

	public Texture2D[] snowyPlatesWR;

	public Texture2D[] nightPlatesWR;

	public GameObject[] wrplates;

	public WindowDialogOnTap dialogScript;

	public ParticleSystem[] rainParticles;

	public ParticleSystem[] snowParticles;

	public WeatherManager.weatherDialog[] dialog;

	[HideInInspector]
	public PaintableObject[] waitroomWindows;

	private void Start()
	{
		// Range with int bounds excludes the maximum, so this yields 0 (sunny), 1 (rainy) or 2
		// (night); 3 (snow) comes only from the Winter branch.
		int weather = UnityEngine.Random.Range(0, 3);
		// Without a manager instance no seasonal override applies and the random value stands.
		MMCHUpdateManager.UpdateName updateName = MMCHUpdateManager.UpdateName.None;
		if (MMCHUpdateManager.instance)
		{
			updateName = MMCHUpdateManager.instance.currentActiveUpdate;
		}
		if (updateName == MMCHUpdateManager.UpdateName.Winter)
		{
			// Every branch indexes plates 0 to 2, so backgroundPlates and each matching texture
			// array need at least three entries.
			for (int i = 0; i < 3; i++)
			{
				backgroundPlates[i].GetComponent<Renderer>().material.SetTexture("_MainTex", snowyPlates[i]);
				foreach (ParticleSystem particleSystem in snowParticles)
				{
					particleSystem.Play();
				}
			}
			weather = 3;
			foreach (GameObject plate in wrplates)
			{
				plate.GetComponent<Renderer>().material.SetTexture("_MainTex", snowyPlatesWR[0]);
			}
		}
		else if (updateName == MMCHUpdateManager.UpdateName.Halloween)
		{
			for (int i = 0; i < 3; i++)
			{
				backgroundPlates[i].GetComponent<Renderer>().material.SetTexture("_MainTex", nightPlates[i]);
			}
			weather = 2;
			foreach (GameObject plate in wrplates)
			{
				plate.GetComponent<Renderer>().material.SetTexture("_MainTex", nightPlatesWR[0]);
			}
		}
		else if (weather == 0)
		{
			for (int i = 0; i < 3; i++)
			{
				backgroundPlates[i].GetComponent<Renderer>().material.SetTexture("_MainTex", sunnyPlates[i]);
			}
			// The first plate gets sunnyPlatesWR[0] and the second and third get sunnyPlatesWR[1],
			// so wrplates needs three entries here.
			wrplates[0].GetComponent<Renderer>().material.SetTexture("_MainTex", sunnyPlatesWR[0]);
			wrplates[1].GetComponent<Renderer>().material.SetTexture("_MainTex", sunnyPlatesWR[1]);
			wrplates[2].GetComponent<Renderer>().material.SetTexture("_MainTex", sunnyPlatesWR[1]);
		}
		else if (weather == 1)
		{
			for (int i = 0; i < 3; i++)
			{
				backgroundPlates[i].GetComponent<Renderer>().material.SetTexture("_MainTex", rainyPlates[i]);
				foreach (ParticleSystem particleSystem in rainParticles)
				{
					particleSystem.Play();
				}
			}
			foreach (GameObject plate in wrplates)
			{
				plate.GetComponent<Renderer>().material.SetTexture("_MainTex", rainyPlatesWR[0]);
			}
		}
		else if (weather == 2)
		{
			for (int i = 0; i < 3; i++)
			{
				backgroundPlates[i].GetComponent<Renderer>().material.SetTexture("_MainTex", nightPlates[i]);
			}
			foreach (GameObject plate in wrplates)
			{
				plate.GetComponent<Renderer>().material.SetTexture("_MainTex", nightPlatesWR[0]);
			}
		}
		dialogScript.SetWeather(weather);
		foreach (PaintableObject window in waitroomWindows)
		{
			// dialog is indexed by the weather value, so it needs an entry up to index 3 when
			// Winter is active.
			window.tappedDialogueClips = dialog[weather].clips;
		}
	}
}

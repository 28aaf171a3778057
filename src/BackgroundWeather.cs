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
		// The upper bound is exclusive, giving 0 sunny, 1 rainy or 2 night.
		int num = UnityEngine.Random.Range(0, 3);
		// Without an update manager, no event applies and the random roll decides the weather.
		MMCHUpdateManager.UpdateName updateName = MMCHUpdateManager.UpdateName.None;
		if (MMCHUpdateManager.instance)
		{
			updateName = MMCHUpdateManager.instance.currentActiveUpdate;
		}
		if (updateName == MMCHUpdateManager.UpdateName.Winter)
		{
			// The background plates and each per-weather plate array need at least three entries.
			for (int i = 0; i < 3; i++)
			{
				backgroundPlates[i].GetComponent<Renderer>().material.SetTexture("_MainTex", snowyPlates[i]);
				ParticleSystem[] array = snowParticles;
				foreach (ParticleSystem particleSystem in array)
				{
					particleSystem.Play();
				}
			}
			// Snow exists only as index 3, so the rolled value is discarded here and the dialogue
			// script and the dialog array must both handle a fourth entry.
			num = 3;
			GameObject[] array2 = wrplates;
			foreach (GameObject gameObject in array2)
			{
				gameObject.GetComponent<Renderer>().material.SetTexture("_MainTex", snowyPlatesWR[0]);
			}
		}
		else if (updateName == MMCHUpdateManager.UpdateName.Halloween)
		{
			for (int k = 0; k < 3; k++)
			{
				backgroundPlates[k].GetComponent<Renderer>().material.SetTexture("_MainTex", nightPlates[k]);
			}
			// Halloween reuses index 2, so it gets the same dialogue as a random night.
			num = 2;
			GameObject[] array3 = wrplates;
			foreach (GameObject gameObject2 in array3)
			{
				gameObject2.GetComponent<Renderer>().material.SetTexture("_MainTex", nightPlatesWR[0]);
			}
		}
		else if (num == 0)
		{
			for (int l = 0; l < 3; l++)
			{
				backgroundPlates[l].GetComponent<Renderer>().material.SetTexture("_MainTex", sunnyPlates[l]);
			}
			wrplates[0].GetComponent<Renderer>().material.SetTexture("_MainTex", sunnyPlatesWR[0]);
			wrplates[1].GetComponent<Renderer>().material.SetTexture("_MainTex", sunnyPlatesWR[1]);
			wrplates[2].GetComponent<Renderer>().material.SetTexture("_MainTex", sunnyPlatesWR[1]);
		}
		else if (num == 1)
		{
			for (int m = 0; m < 3; m++)
			{
				backgroundPlates[m].GetComponent<Renderer>().material.SetTexture("_MainTex", rainyPlates[m]);
				ParticleSystem[] array4 = rainParticles;
				foreach (ParticleSystem particleSystem2 in array4)
				{
					particleSystem2.Play();
				}
			}
			GameObject[] array5 = wrplates;
			foreach (GameObject gameObject3 in array5)
			{
				gameObject3.GetComponent<Renderer>().material.SetTexture("_MainTex", rainyPlatesWR[0]);
			}
		}
		else if (num == 2)
		{
			for (int n = 0; n < 3; n++)
			{
				backgroundPlates[n].GetComponent<Renderer>().material.SetTexture("_MainTex", nightPlates[n]);
			}
			GameObject[] array6 = wrplates;
			foreach (GameObject gameObject4 in array6)
			{
				gameObject4.GetComponent<Renderer>().material.SetTexture("_MainTex", nightPlatesWR[0]);
			}
		}
		dialogScript.SetWeather(num);
		PaintableObject[] array7 = waitroomWindows;
		foreach (PaintableObject paintableObject in array7)
		{
			// Every waiting-room window gets the same clips for the chosen weather index.
			paintableObject.tappedDialogueClips = dialog[num].clips;
		}
	}
}

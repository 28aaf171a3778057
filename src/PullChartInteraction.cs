/*
 * Each tap on this object switches a chart between open and closed, playing that animation, a
 * random dialogue line and one of two chart sound effects.
 */
using UnityEngine;

public class PullChartInteraction : PlayDialogueOnTap
{
	public AudioClip[] openChartClip;
	public AudioClip[] closeChartClip;
	public AudioClip[] chartSFXClip;

	/// <summary>
	/// Starts true, so the first tap plays ChartOpen; chartSFXClip needs at least two entries,
	/// index 1 on opening and 0 on closing.
	/// </summary>
	bool chartClosed = true;

	protected override void OnTap (Gesture gesture)
	{
		if (!gesture.pickObject)
			return;

		if (gesture.pickObject != gameObject)
			return;
		

		if (chartClosed == false)
		{
			GetComponent<Animation> ().Play ("ChartClose");
			chartClosed = true;

			NGUITools.PlayDialogRandom(openChartClip);
			NGUITools.PlaySound (chartSFXClip[0]);
		}
		else
		{
			GetComponent<Animation> ().Play ("ChartOpen");
			chartClosed = false;

			NGUITools.PlayDialogRandom(closeChartClip);
			NGUITools.PlaySound (chartSFXClip[1]);
		}
	}
}

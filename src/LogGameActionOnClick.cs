/*
 * Logs an analytics game action on every click. With onceInLifeTime set, it logs only once, using
 * the playerpref key as a persistent flag.
 */
using UnityEngine;

public class LogGameActionOnClick : MonoBehaviour 
{
	public string context;
	public string action;
	public bool onceInLifeTime;
	public string playerpref;
	
	void OnClick()
	{
		if(!onceInLifeTime)
		{
			Analytics.DMOAnalyticsGameAction(context, action, string.Empty, string.Empty);
		}
		else if(PlayerPrefs.GetInt(playerpref, 0) == 0)
		{
			Analytics.DMOAnalyticsGameAction(context, action, string.Empty, string.Empty);
			PlayerPrefs.SetInt(playerpref, 1);
		}
	}
}

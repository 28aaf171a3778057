using UnityEngine;
using System.Collections.Generic;
using Vuforia;

/// <summary>
/// Loads the Vuforia data sets (the AR targets) that the AR help asks for, in place of the active ones.
/// </summary>
public class SCR_TestLoader : MonoBehaviour
{
	/// <summary>
	/// The data sets the next switch loads; the switch empties it.
	/// </summary>
	public static List<string> m_ToLoad = new List<string>();

	public void SwitchDataSets(List<string> dataSets, ColouringBook.Book book, string pageSpriteName)
	{
		Debug.Log("Switching data sets for " + book + ", page " + pageSpriteName);
		m_ToLoad.AddRange(dataSets);
		ObjectTracker tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
		foreach (DataSet active in tracker.GetActiveDataSets())
			tracker.DeactivateDataSet(active);
		foreach (string dataSetName in m_ToLoad)
		{
			DataSet dataSet = tracker.CreateDataSet();
			if (dataSet.Load(dataSetName))
				tracker.ActivateDataSet(dataSet);
			else
				Debug.LogError("Failed to load data set " + dataSetName);
		}
		m_ToLoad.Clear();
	}
}

// Stand-in for Vuforia's data sets (an outside library, not served by any registry): a data set is
// the target file "<persistentDataPath>/QCAR/<name>.xml"; the object tracker keeps which are active.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Vuforia
{
	public abstract class Tracker
	{
	}

	public class ObjectTracker : Tracker
	{
		readonly List<DataSet> active = new List<DataSet>();

		public DataSet CreateDataSet()
		{
			return new DataSet();
		}

		// Only a loaded data set can be activated.
		public bool ActivateDataSet(DataSet dataSet)
		{
			if (dataSet.Path == null)
			{
				return false;
			}
			if (!active.Contains(dataSet))
			{
				active.Add(dataSet);
			}
			return true;
		}

		public bool DeactivateDataSet(DataSet dataSet)
		{
			return active.Remove(dataSet);
		}

		public IEnumerable<DataSet> GetActiveDataSets()
		{
			return active.ToArray();
		}
	}

	public class DataSet
	{
		// The file loaded, or null.
		public string Path { get; private set; }

		public static bool Exists(string name)
		{
			return File.Exists(FileOf(name));
		}

		public bool Load(string name)
		{
			if (!Exists(name))
			{
				return false;
			}
			Path = FileOf(name);
			return true;
		}

		static string FileOf(string name)
		{
			return Application.persistentDataPath + "/QCAR/" + name + ".xml";
		}
	}
}

// Stand-in for UnityEngine.TextAsset (Unity's engine, not served by any registry): the bytes of a
// text or binary file of the project, as found in Resources or in an asset bundle.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] data;

		// Host-side: a text asset made from a file's bytes, as Unity makes one when it imports a file.
		public TextAsset(byte[] bytes)
		{
			data = bytes;
		}

		public byte[] bytes
		{
			get { return data; }
		}

		internal string text
		{
			get { return System.Text.Encoding.UTF8.GetString(data); }
		}
	}
}

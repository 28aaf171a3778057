// Stand-in for the Android Native plugin's AndroidCamera (an outside library, not served by any
// registry): pictures saved to the device's gallery, a folder under Engine.DataPath.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class AndroidCamera
{
	public static AndroidCamera instance { get; } = new AndroidCamera();

	// Host-side: the gallery's folder and the files saved into it, in order.
	public static string GalleryFolder
	{
		get { return Path.Combine(Engine.DataPath, "Gallery"); }
	}
	public readonly List<string> SavedImages = new List<string>();

	AndroidCamera()
	{
		Engine.Resetting += SavedImages.Clear;
	}

	public void SaveImageToGallery(Texture2D image, string name)
	{
		Directory.CreateDirectory(GalleryFolder);
		string file = Path.Combine(GalleryFolder, name + ".png");
		File.WriteAllBytes(file, image.EncodeToPNG());
		SavedImages.Add(file);
	}
}

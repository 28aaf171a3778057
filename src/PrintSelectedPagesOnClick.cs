using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.IO.Compression;
using System.Linq;

using ICSharpCode.SharpZipLib.Zip;

using Devcorp.Controls.Design;

using UnityEngine;

/// <summary>
/// Gathers local paths for the selected pages, downloading any that are missing into persistent
/// storage, then hands the paths to the native print plugin as one comma-joined string.
/// </summary>
public class PrintSelectedPagesOnClick : MonoBehaviour
{
	public GameObject connectionWarning;

	[DllImport("__Internal", EntryPoint = "_etceteraPrintFile")]
	private static extern void _etceteraPrintFile(string filePath);

	public void OnClick ()
	{
		StartCoroutine (GetAndPrintPages ());
	}

	IEnumerator GetAndPrintPages ()
	{
		// Getting book names
		string[] selectedBooks = GetSelectedColouringBookNames (transform);

		string commaSeparatedBookPaths = string.Empty;

		// Load book images, assuming we're online and they're not already downloaded
		foreach (string bookName in selectedBooks)
		{
			// figure out where the file might be
			string fileName = GetDownloadedPathFromBookName (bookName);

			// A copy already saved in persistentDataPath is reused, so only missing pages go to
			// the network.
			bool pageExists = File.Exists (fileName);

			if (!pageExists)
			{
				// we don't have the file already and must download it from the internet
				if (AssetBundleAmpsLoader.CheckInternet ())
				{
					WWW pageDownload = new WWW (GetServerPathFromBookName (bookName));

					yield return pageDownload;

					if ( string.IsNullOrEmpty(pageDownload.error) )
					{
						File.WriteAllBytes (fileName, pageDownload.bytes);
						pageExists = true;
					}
					pageDownload.Dispose ();
				}
				else // we don't have the internet
				{
					// With no connection the button is re-enabled and the whole print is
					// abandoned, so nothing is printed.
					GetComponent<UIButton> ().isEnabled = true;
					connectionWarning.SetActive(true);
					yield break;
				}
			}

			// A page that could not be downloaded is left out of the list.
			if (!pageExists)
				continue;
			
			Debug.Log ("Adding book filename: " + fileName);

			// record that we've prepped this file for printing
			commaSeparatedBookPaths += fileName;
			// Every path is followed by a comma, the last one too, e.g. "a.png,b.png,".
			commaSeparatedBookPaths += ",";
		}

		// Only the iPhone player calls the native printer; on other platforms the list is only
		// logged.
		Debug.Log ("Printing files based on strings: " + commaSeparatedBookPaths);

		// calling the native print plugin.

		if (Application.platform == RuntimePlatform.IPhonePlayer)
			_etceteraPrintFile (commaSeparatedBookPaths); 
	}

	public static string[] GetSelectedColouringBookNames (Transform buttonTransorm)
	{
		ColouringBook thisBookFinder = NGUITools.FindInParents<ColouringBook> (buttonTransorm);

		// This book always prints the single page "Roadster1_4" and ignores the selected pages.
		if (thisBookFinder.currentBook == ColouringBook.Book.A_Dream_is_a_Wish_Your_Heart_Makes)
		{
			string[] cinderellaBookNames = new string[1];
			cinderellaBookNames [0] = "Roadster1_4";
			return cinderellaBookNames;
		}
		else
		{
			var bookNames = from thisBook in thisBookFinder.selectedPages select thisBook.name;
			return bookNames.ToArray ();
		}
	}

	/// <summary>
	/// "Roadster1_4" gives ".../PrintedPages/Roadster1/Roadster1_4.png". A name without an
	/// underscore is used whole as the folder.
	/// </summary>
	public static string GetFullFileNameFromBookName (string bookName)
	{
		string[] bookNameParts = bookName.Split ('_');
		string book = bookNameParts [0]; // book name is before the first underscore

		string combinedFileName = Application.streamingAssetsPath + "/PrintedPages/" + book + "/" + bookName + ".png";

		return combinedFileName;
	}

	public static string GetServerPathFromBookName (string bookName)
	{
		string[] bookNameParts = bookName.Split ('_');
		string book = bookNameParts [0]; // book name is before the first underscore

		string combinedFileName = AssetBundleAmpsLoader.rootServerUrl + "PrintedPages/" + book + "/" + bookName + ".png";
		return combinedFileName;
	}

	public static string GetDownloadedPathFromBookName (string bookName)
	{
		string[] bookNameParts = bookName.Split ('_');
		string book = bookNameParts [0]; // book name is before the first underscore

		// Downloads are stored flat, without the book folder, so page names must be unique across
		// books.
		string combinedFileName = Application.persistentDataPath + "/" + bookName + ".png";
		return combinedFileName;
	}
}

/*
 * On click, finishes the current drawing through FingerPainting and logs the picture's file name
 * and whether that file exists on disk.
 */
using UnityEngine;
using System.IO;

public class SendEmailOnClick : MonoBehaviour
{
	public FingerPainting fingerPainting;

	void OnClick()
	{
		fingerPainting.OnDrawingComplete(true);

		ColouringManager.PictureId pictureId = fingerPainting.GetPictureId();
		string pictureFileName = ColouringManager.GetPictureFileName( pictureId );
		Debug.Log("PictureFileName: " + pictureFileName + " exists = " + File.Exists( pictureFileName ) );

		string attachmentMime 		= "image/png";
		// The name comes from the id's enum name; an id named X gives MyX.png.
		string attachmentFileName 	= "My" + pictureId.ToString() + ".png" ;
		string to 					= "support@somecompany.example" ;
		string subject 				= "Tell us what you think" ;
		string body					= "I <b>really</b> like this game!" ;
	}

}

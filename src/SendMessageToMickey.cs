/*
 * On click, sends the named message to the first active MickeySL_GameController, passing this
 * button's GameObject as the argument.
 */
using UnityEngine;

public class SendMessageToMickey : MonoBehaviour
{

	public string functionName;

	void OnClick()
	{
		MickeySL_GameController mickey = NGUITools.FindActive<MickeySL_GameController>()[0];
		mickey.SendMessage( functionName, gameObject, SendMessageOptions.DontRequireReceiver );
	}

}

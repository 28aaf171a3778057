/*
 * A microphone button that records a clip into one radio channel. Clicks step it from NotPressed
 * to Pressed, asking first through a confirm popup if the channel already has a clip, then to
 * Recording, then back to NotPressed. Stopping trims the microphone buffer to what was recorded,
 * gives it to targetChannelButton and sends that channel an OnClick. Setting any state but
 * NotPressed stops and resets every active mic button first, so only one records at a time. Update
 * enforces the recordingLength limit and shows the sprites.
 */
using UnityEngine;

public class RadioRecordingButton1 : MonoBehaviour
{
	public enum MicbuttonState
	{
		NotPressed,
		Pressed,
		Recording
	}

	public UISprite pressedSprite = null;
	public UISprite notPressedSprite = null;
	public UISprite redDotSprite = null;
	public TweenAlpha redDotBlink = null;
	public UILabel debugLabel = null;
	public AudioClip[] readyToRecordClips = null;

	public AudioSource musicSource;
	
	public RadioChannelButton targetChannelButton;

	public GameObject confirmRecordOverPopup;

	private string microphoneDeviceName;
	public int recordingLength = 30;

	MicbuttonState _state;
	
	AudioClip currentRecordingClip;

	public AudioClip[] recordingStoppedClip = null;

	public AudioClip areYouSure;

	public MicbuttonState state
	{
		get
		{
			return _state;
		}
		set
		{
			// FindActive includes this button too; setting NotPressed on each one does not search
			// again, so this does not recurse.
			if (value != MicbuttonState.NotPressed)
			{
				foreach (RadioRecordingButton1 otherButton in NGUITools.FindActive<RadioRecordingButton1> ())
				{
					if (otherButton.state == MicbuttonState.Recording)
					{
						otherButton.StopRecording ();
					}
				
					otherButton.state = MicbuttonState.NotPressed;
				}
			}

			_state = value;
		}
	}

	void Start ()
	{
	}

	void OnEnable ()
	{
		// Looked up on each enable; OnDisable relies on it to restart the music.
		musicSource = GameObject.Find ("/Music").GetComponent<AudioSource> ();
		
		musicSource.Stop ();

		confirmRecordOverPopup.gameObject.SetActive (false);
	}

	void OnDisable ()
	{
		if (Microphone.IsRecording (microphoneDeviceName))
			Microphone.End (microphoneDeviceName);
		
		if (!musicSource.isPlaying)
			musicSource.Play ();

		NGUITools.Destroy (currentRecordingClip);
		currentRecordingClip = null;

		// The recording has ended, so the button is ready again when the panel reopens.
		state = MicbuttonState.NotPressed;
	}
	
	public void RecordOverYes ()
	{
		confirmRecordOverPopup.SetActive (false);

		NGUITools.PlayDialogRandom (readyToRecordClips);
		
		Color tempColor = redDotSprite.color;
		tempColor.a = 1;
		redDotSprite.color = tempColor;
		
		state = MicbuttonState.Pressed;
	}

	public void RecordOverNo ()
	{
		confirmRecordOverPopup.SetActive (false);

		state = MicbuttonState.NotPressed;
	}

	void OnClick ()
	{
		// The click goes on only when CheckMicrophone returns true; OnClick itself is passed to
		// it.
		if (!PermissionsRequester.Instance.CheckMicrophone (OnClick, null))
			return;

		if (state == MicbuttonState.NotPressed)
		{
			musicSource.Stop ();
			
			foreach (RadioChannelButton otherRcb in NGUITools.FindActive<RadioChannelButton> ())
				otherRcb.GetComponent<UIToggle> ().value = false;

			if (targetChannelButton.channelSound == null)
			{
				RecordOverYes ();
			}
			else
			{
				// Points the popup's buttons at this object, so their messages reach this mic
				// rather than another.
				foreach (UIButtonMessage buttonMessage in confirmRecordOverPopup.GetComponentsInChildren<UIButtonMessage> (true))
					buttonMessage.target = gameObject;

				NGUITools.PlayDialog (areYouSure);

				confirmRecordOverPopup.SetActive (true);
			}
		}
		else if (state == MicbuttonState.Pressed)
		{
			AudioSource stopThis = NGUITools.PlaySoundRandom (readyToRecordClips);

			if (stopThis != null)
				stopThis.Stop ();
			
			state = MicbuttonState.Recording;

			StartRecording ();
		}
		else if (state == MicbuttonState.Recording)
		{
			StopRecording ();
			
			NGUITools.PlayDialogRandom (recordingStoppedClip);

			state = MicbuttonState.NotPressed;
		}
	}
	
	void StartRecording ()
	{
		if (Microphone.IsRecording (microphoneDeviceName))
		{
			Microphone.End (microphoneDeviceName);
			
			Debug.Log ("About to start recording, but microphone is already recording.");
		}
		
		if (currentRecordingClip)
		{
			NGUITools.Destroy (currentRecordingClip);
			currentRecordingClip = null;
		}
		
		// A looping buffer one second longer than the limit: with recordingLength 30 it holds 31
		// seconds, and Update cuts the take once it passes 30, before the buffer would wrap.
		currentRecordingClip = Microphone.Start (microphoneDeviceName, true, recordingLength + 1, AudioSettings.outputSampleRate);
	}

	void StopRecording ()
	{
		Analytics.DMOAnalyticsSimpleEvent ("RecordedMusic");

		// Read before End, while the position still counts the samples written.
		int recordedSamples = Microphone.GetPosition (microphoneDeviceName);
		Microphone.End (microphoneDeviceName);
		// A recording of no length (the microphone was ended meanwhile) leaves the channel's song.
		if (recordedSamples == 0)
			return;
		
		// A mono clip exactly as long as the take: five seconds at 48000 Hz gives 240000 samples,
		// and GetData fills only that many from the start of the longer buffer.
		AudioClip trimmedAudio = AudioClip.Create ("Trimmed Audio", recordedSamples, 1, AudioSettings.outputSampleRate, false, false);
		float[] samples = new float[trimmedAudio.samples * trimmedAudio.channels];
		
		currentRecordingClip.GetData (samples, 0);
		trimmedAudio.SetData (samples, 0);
		
		targetChannelButton.channelSound = trimmedAudio;

		// Sends OnClick to the channel's object so its components react as to a press and the new
		// clip can play.
		targetChannelButton.gameObject.SendMessage ("OnClick");
	}

	void Update ()
	{
		if (state == MicbuttonState.Recording)
		{
			if (Microphone.IsRecording (microphoneDeviceName))
			{
				int recordedSamples = Microphone.GetPosition (microphoneDeviceName);
				// Samples over output rate: 1440000 samples at 48000 Hz is 30.0 seconds, which
				// does not yet pass a limit of 30.
				float recTimeInSeconds = (float) recordedSamples / AudioSettings.outputSampleRate;
				
				if (recTimeInSeconds > recordingLength)
				{
					// State goes to NotPressed before stopping; that value skips the search over
					// other buttons.
					state = MicbuttonState.NotPressed;
					StopRecording ();
				}
				
				debugLabel.text = "Rec Time: " + recTimeInSeconds.ToString ("F1");
			}
			else
				Debug.LogError ("How come we think we're recording but the microphone isn't on");
		}
		else
			debugLabel.text = "Not recording";
		
		// The pressed sprite and red dot show in both Pressed and Recording; only Recording makes
		// the dot blink.
		notPressedSprite.enabled = state == MicbuttonState.NotPressed;
		pressedSprite.enabled = !notPressedSprite.enabled;
		
		redDotSprite.enabled = pressedSprite.enabled;
		
		redDotBlink.enabled = state == MicbuttonState.Recording;
	}
}

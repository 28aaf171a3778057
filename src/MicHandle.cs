/*
 * Records microphone input and hands the result to a radio channel button, pausing the background
 * music while this is enabled. StartRecording begins a looping capture, and Update stops it once
 * it passes recordingLength seconds. StopRecording copies the captured samples into a new clip,
 * assigns it to the channel button, and sends that button OnClick.
 */
using UnityEngine;

public class MicHandle : MonoBehaviour
{
	public AudioSource musicSource;
	public RadioChannelButton targetChannelButton;
	string microphoneDeviceName;
	public int recordingLength = 30;

	void OnEnable ()
	{
		musicSource.Stop();
	}
	
	void OnDisable()
	{
		if(Microphone.IsRecording(microphoneDeviceName))
		{
			Microphone.End(microphoneDeviceName);
		}
		if(musicSource.isPlaying == false)
		{
			musicSource.Play();
		}
	}
	public void Start ()
	{
		microphoneDeviceName = Microphone.devices[0];
	}

	public void Update ()
	{
		if (Microphone.IsRecording(microphoneDeviceName))
		{
			int pos = Microphone.GetPosition(microphoneDeviceName);
			// Converts a sample position to seconds. For example, 1,488,000 samples at 48,000 Hz
			// is 31 seconds, which is over 30, so recording stops.
			float duration = (float)pos / (float)AudioSettings.outputSampleRate;
			if (duration > recordingLength)
			{
				StopRecording();
			}
		}
	}

	public void StartRecording()
	{
		if (Microphone.IsRecording(microphoneDeviceName) == false)
		{
			StartMicListener();
		}
	}

	public void StopRecording()
	{
		var position = Microphone.GetPosition(microphoneDeviceName);
		Microphone.End(microphoneDeviceName);
		// The new clip is mono and holds exactly the number of samples captured so far.
		AudioClip trimmedClip = AudioClip.Create("Trimmed Audio", position, 1, AudioSettings.outputSampleRate, false, false);
		
		float[] data = new float[trimmedClip.samples * trimmedClip.channels];
		GetComponent<AudioSource>().clip.GetData(data, 0);
		trimmedClip.SetData(data, 0);
		GetComponent<AudioSource>().clip = trimmedClip;
		if(GetComponent<AudioSource>().clip)
		{
			targetChannelButton.channelSound = GetComponent<AudioSource>().clip;
			// Makes the button react as if it had been clicked, now holding the new recording.
			targetChannelButton.gameObject.SendMessage("OnClick");
		}
	}

	void StartMicListener()
	{
		musicSource.Stop();
		// The buffer loops and is one second longer than recordingLength, so the Update check can
		// stop recording before the buffer wraps.
		GetComponent<AudioSource>().clip = Microphone.Start(microphoneDeviceName, true, recordingLength + 1, AudioSettings.outputSampleRate);
		if (!Microphone.IsRecording(microphoneDeviceName))
		{
			return;
		}
		// Busy-waits until the microphone has written at least one sample before playback starts.
		while (!(Microphone.GetPosition(microphoneDeviceName) > 0)) { }
		GetComponent<AudioSource>().Play();
		// The clip plays muted, so the microphone input is not heard while recording.
		GetComponent<AudioSource>().mute = true;
	}
}

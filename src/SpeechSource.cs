/*
 * Voices text through the shared sound database and plays the resulting clips one after another on
 * this object's audio source.
 */
using System.Collections;
using UnityEngine;

public class SpeechSource : MonoBehaviour
{
	public int voiceId;
	
	public void SpeakText(string text)
	{
		AudioClip[] clips = SoundDatabase.instance.TextToSpeech(text, voiceId);
		StartCoroutine(PlayClips(clips));
	}

	/// <summary>
	/// Each frame the source is idle, the next clip starts after a 0.1 second delay.
	/// </summary>
	IEnumerator PlayClips (AudioClip[] clips)
	{
		int counter = 0;
		while (counter < clips.Length) 
		{
			if (!audio.isPlaying) {
				audio.clip = clips[counter];
				audio.PlayDelayed(0.1f);
				counter++;
			}
			yield return new WaitForEndOfFrame();
		}

		yield return 0;
	}
}

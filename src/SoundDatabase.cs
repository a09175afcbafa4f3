/*
 * Holds the spoken word clips for each voice and turns text into a sequence of them by greedy
 * prefix matching. Awake publishes the component through the static instance and orders each
 * voice's clips before any lookup, so TextToSpeech depends on Awake having run. An inspector
 * toggle rescales every clip's samples in place.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class SoundDatabase : MonoBehaviour {
	public static SoundDatabase instance;
	public Voice[] voices;

	public bool makeLouderNow;
	public float makeLouderFactor = 1.0f;

	void Awake () {
		instance = this;

		for (int i = 0; i < voices.Length; i++) {
			// Sorts longest name first, so the first prefix match is the longest clip; with clips
			// "he" and "hello", text "hellothere" takes "hello".
			System.Array.Sort(voices[i].audioClips, (audioClip1, audioClip2) => audioClip2.name.Length - audioClip1.name.Length);
		}
	}

	void Update () {
		// Inspector toggle that scales the clips once and then resets itself.
		if (makeLouderNow) {
			MakeAudioLouder();
			makeLouderNow = false;
		}
	}
	
	/// <summary>
	/// Strips spaces and punctuation, lowercases, then repeatedly cuts the first matching clip name
	/// off the front; any unmatched remainder returns null, and text that strips to nothing gives
	/// an empty array.
	/// </summary>
	public AudioClip[] TextToSpeech(string text, int voiceId) {
		text = text.Replace(" ", string.Empty);
		text = text.Replace(".", string.Empty);
		text = text.Replace("!", string.Empty);
		text = text.Replace("?", string.Empty);
		text = text.Replace(",", string.Empty);
		text = text.Replace("'", string.Empty);
		text = text.ToLower();
		
		List<AudioClip> clips = new List<AudioClip>();
		while (text.Length > 0) 
		{
			bool foundClip = false;
			for (int i = 0; i < voices[voiceId].audioClips.Length; i++)
			{
				AudioClip clip = voices[voiceId].audioClips[i];
				string clipName = clip.name.Replace(" ", string.Empty);

				if (text.StartsWith(clipName, System.StringComparison.OrdinalIgnoreCase)) 
				{
					clips.Add(clip);
					text = text.Remove(0, clipName.Length);
					foundClip = true;
					break;
				}
			}
			
			if (!foundClip) {
				Debug.LogError("No audio clip found for " + text + "| Found " + clips.Count + " clips");
				return null;
			}
		}

		return clips.ToArray();
	}

	void MakeAudioLouder() {
		for (int i = 0; i < voices.Length; i++) {
			for (int j = 0; j < voices[i].audioClips.Length; j++) {
				AudioClip clip = voices[i].audioClips[j];
				
				// Samples are interleaved per channel, so a stereo clip needs samples times two
				// floats.
				float[] samples = new float[clip.samples * clip.channels];
				clip.GetData(samples, 0);
				for(int sampleIndex = 0; sampleIndex < samples.Length; sampleIndex++)
				{
					// Each toggle multiplies the current data again, so two runs at factor 2 give
					// four times the original.
					samples[sampleIndex] = samples[sampleIndex] * makeLouderFactor;
				}
				clip.SetData(samples, 0);
			}
		}
	}
}

[System.Serializable]
public class Voice {
	public string name;
	public AudioClip[] audioClips;
}

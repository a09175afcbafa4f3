/*
 * Replays the attached AudioSource forever, waiting a random minOffset to maxOffset seconds before
 * each play.
 */
using UnityEngine;
using System.Collections;

public class RandomOffsetAudioLoop : MonoBehaviour
{
	public float minOffset;
	public float maxOffset;
	
	void Start()
	{
		StartCoroutine(PlayLoop());
	}
	
	IEnumerator PlayLoop()
	{
		while (true)
		{
			yield return new WaitForSeconds(Random.Range(minOffset, maxOffset));
			audio.Play();
		}
	}
}

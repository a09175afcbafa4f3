using UnityEngine;
using System.Collections;

public class FadeOutGUIText : MonoBehaviour
{
	public float fadeTime;
	
	/// <summary>
	/// Fully opaque at once, then the alpha falls to 0 over fadeTime seconds.
	/// </summary>
	public void FadeOut()
	{
		StartCoroutine(Fade());
	}
	
	IEnumerator Fade()
	{
		float startTime = Time.time;
		float alpha = 1.0f;
		while (alpha > 0.0f)
		{
			alpha = 1.0f - Mathf.Clamp01((Time.time - startTime) / fadeTime);
			SetAlpha(alpha);
			yield return null;
		}
	}
	
	protected virtual void SetAlpha(float alpha)
	{
		Color color = guiText.color;
		color.a = alpha;
		guiText.color = color;
	}
}

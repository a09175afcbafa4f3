using UnityEngine;

/// <summary>
/// The same fade, on the GUITexture.
/// </summary>
public class FadeOutGUITexture : FadeOutGUIText
{
	protected override void SetAlpha(float alpha)
	{
		Color color = guiTexture.color;
		color.a = alpha;
		guiTexture.color = color;
	}
}

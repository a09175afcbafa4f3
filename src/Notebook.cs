/*
 * A single instance, hidden at Awake and shown on demand; each found weapon appends a line to its
 * text.
 */
using UnityEngine;

public class Notebook : MonoBehaviour
{
	public static Notebook instance;
	
	void Awake()
	{
		instance = this;
		Hide();
	}
	
	public void Show()
	{
		guiText.enabled = true;
	}
	
	public void Hide()
	{
		guiText.enabled = false;
	}
	
	public void FoundWeapon(Weapon weapon)
	{
		guiText.text += "\nMurder weapon: " + weapon.weaponName;
	}
}

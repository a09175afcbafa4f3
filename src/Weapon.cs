/*
 * Weapon name that replaces the weapon placeholders in speech lines.
 */
using UnityEngine;

public class Weapon : MonoBehaviour {
    public string weaponName;
}

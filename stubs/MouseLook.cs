// Stand-in for the standard-assets MouseLook script: Player only switches it on and off, and the
// example's look and turn commands play the mouse only while it is on.
using UnityEngine;

public class MouseLook : MonoBehaviour {}

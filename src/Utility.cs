/*
 * Flattens vectors onto the ground plane and turns a direction into a yaw snapped to 10 degrees.
 */
using UnityEngine;

public class Utility {
	public static Vector3 ConvertTo2DVector(Vector3 vec) {
		Vector3 newVector = vec;
		newVector.y = 0;
		return newVector;
	}

	public static Quaternion ConvertTo2DRotation(Vector3 forward) {
		float angle = Mathf.Atan2(forward.x, forward.z) * Mathf.Rad2Deg;
		// Heading is measured from +z toward +x and rounded to tens: 47 degrees becomes 50.
		angle = Mathf.RoundToInt(angle / 10.0f) * 10;
		return Quaternion.Euler(0.0f, angle - 90.0f, 0.0f);
	}
	
	public static Quaternion ConvertTo2DRotationTurn90(Vector3 forward) {
		float angle = Mathf.Atan2(forward.x, forward.z) * Mathf.Rad2Deg;
		angle = Mathf.RoundToInt(angle / 10.0f) * 10;
		return Quaternion.Euler(0.0f, angle + 180.0f, 0.0f);
	}
}

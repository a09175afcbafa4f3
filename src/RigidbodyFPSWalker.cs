using UnityEngine;

/// <summary>
/// The body gets a Rigidbody and a CapsuleCollider, and this script drives the Rigidbody directly.
/// </summary>
[RequireComponent (typeof(Rigidbody))]
[RequireComponent (typeof(CapsuleCollider))]
public class RigidbodyFPSWalker : MonoBehaviour {
	private bool grounded = false;
	public Vector3 inputMoveDirection = Vector3.zero;
	public float speed = 10.0f;
	public float gravity = 10.0f;
	public float maxVelocityChange = 10.0f;

	void Awake () {
		rigidbody.freezeRotation = true;
		rigidbody.useGravity = false;
	}
	
	void FixedUpdate () {
		if (grounded) {
			// Calculate how fast we should be moving
			Vector3 targetVelocity = inputMoveDirection;
			targetVelocity *= speed;

			// Apply a force that attempts to reach our target velocity
			Vector3 velocity = rigidbody.velocity;
			Vector3 velocityChange = (targetVelocity - velocity);
			// Each horizontal axis changes by at most maxVelocityChange per step, e.g. target 10
			// from rest with a limit of 4 gives 4.
			velocityChange.x = Mathf.Clamp(velocityChange.x, -maxVelocityChange, maxVelocityChange);
			velocityChange.z = Mathf.Clamp(velocityChange.z, -maxVelocityChange, maxVelocityChange);
			velocityChange.y = 0;
			rigidbody.AddForce(velocityChange, ForceMode.VelocityChange);
		}
		
		// We apply gravity manually for more tuning control
		rigidbody.AddForce(new Vector3 (0, -gravity * rigidbody.mass, 0));
		// Cleared every physics step and set again by OnCollisionStay, so movement only applies
		// while touching a collider.
		grounded = false;
	}
	
	void OnCollisionStay () {
		grounded = true;
	}
}

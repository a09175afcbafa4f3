using UnityEngine;

/// <summary>
/// Feeds the axis input to the RigidbodyFPSWalker beside it, along the body's facing.
/// </summary>
public class FPSController : MonoBehaviour
{
	void Update()
	{
		Vector3 direction = transform.rotation * new Vector3(Input.GetAxis("Horizontal"), 0.0f, Input.GetAxis("Vertical"));
		if (direction.magnitude > 1.0f)
		{
			direction = direction.normalized;
		}
		GetComponent<RigidbodyFPSWalker>().inputMoveDirection = direction;
	}
	
	void OnDisable()
	{
		GetComponent<RigidbodyFPSWalker>().inputMoveDirection = Vector3.zero;
	}
}

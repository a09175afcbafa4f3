/*
 * Deactivates the assigned target object whenever its OnButtonClicked method runs.
 */
using UnityEngine;

public class SetInactiveOnButtonClicked : MonoBehaviour {
	public GameObject targetGameObject;

	void OnButtonClicked () {
		targetGameObject.SetActive(false);
	}
}

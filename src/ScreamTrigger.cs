/*
 * Plays the dead body's audio once, the first time an object tagged Player enters this trigger.
 */
using UnityEngine;


public class ScreamTrigger : MonoBehaviour
{
    /// <summary>
    /// Stays true after the first scream so later entries by the player do nothing.
    /// </summary>
    public bool screamed;

    void OnTriggerEnter(Collider collider)
	{
        if (!screamed && collider.tag == "Player")
        {
            screamed = true;
			DeadBody.instance.audio.Play();
		}
	}
}

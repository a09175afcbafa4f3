/*
 * Runs the first-person player as a small state machine, where the stored PlayerState decides what
 * Update lets the player do. Each frame it hides the interaction prompt, chooses at most one npc
 * to chase the player, and casts a ray ahead to offer E actions on npcs, weapons or a gramophone
 * while Idle. Talking, the notebook and death all stop look and movement through EnterGUIMode.
 * Closing the notebook or calling EndTalking restores control. Awake publishes the static instance
 * that other scripts use to call EndTalking and Die.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour
{
	public static Player instance;
	
	public bool canOpenNotebook;
	public float talkDistance;
	public LayerMask talkLayerMask;
	public GameObject pressEToTalkTo;
	public FadeOutGUIText weaponFoundText;
	public GameObject rootPlayerObject;
	public MouseLook mouseLook1;
	public MouseLook mouseLook2;
	public FPSController fpsController;
	public GameObject deathAnimationRoot;
	private PlayerState _playerState;
	
	private Npc _npc;
	public float slerpTime;
	public Notebook notebook;
	public float weaponPickupSpeed;
	public LayerMask chasingRaycastLayerMask;
	public FadeOutGUITexture deathRedFlash;
	public AudioClip foundMurderWeapon;
	public AudioClip foundDeadBody;
	public float initialMovementRestrictionTime;
	public AudioSource rain;
	public GameObject deathEnding;
	public float deathEndingDelay;
	
	void Awake()
	{
		// Set in Awake so the instance exists before any Start method runs.
		instance = this;
	}
	
	void Start()
	{
		StartCoroutine(InitialMovementRestriction());
		Screen.showCursor = false;
	}
	
	IEnumerator InitialMovementRestriction()
	{
		// While in CannotMove, Update offers no interactions and ignores J, until the timer
		// returns the player to Idle.
		BeginState(PlayerState.CannotMove);
		mouseLook1.enabled = false;
		mouseLook2.enabled = false;
		fpsController.enabled = false; // both mouselooks and fpscontroller have to be disabled to correctly restrict movement
		yield return new WaitForSeconds(initialMovementRestrictionTime);
		BeginState(PlayerState.Idle);
		mouseLook1.enabled = true;
		mouseLook2.enabled = true;
		fpsController.enabled = true;
		rain.Play();
		yield return 0;
	}
	
	void BeginState(PlayerState next)
	{
		// Only Dead has entry effects; every other state just stores the value. Death hides the
		// notebook and prompt, frees the cursor, plays the animation and flash, and shows the
		// ending after deathEndingDelay seconds.
		if (next == PlayerState.Dead)
		{
			notebook.Hide();
			pressEToTalkTo.SetActive(false);
			EnterGUIMode();
			deathAnimationRoot.animation.Play();
			deathRedFlash.FadeOut();
			StartCoroutine(ShowDeathEndingAfterDelay());
		}
		_playerState = next;
	}
	
	IEnumerator ShowDeathEndingAfterDelay()
	{
		yield return new WaitForSeconds(deathEndingDelay);
		deathEnding.SetActive(true);
		yield return 0;
	}
	
	PlayerState GetPlayerState()
	{
		return _playerState;
	}
	
	void Update()
	{
		// Cleared every frame and turned back on below only while the ray still hits something
		// usable, so it vanishes as soon as the player looks away.
		pressEToTalkTo.SetActive(false);
		CheckAllNpcsForChasing();
		
		RaycastHit rayHit;
		// Works only while Idle: the ray goes along the player's forward for talkDistance and is
		// filtered by talkLayerMask, and the hit collider's tag picks the action.
		if (GetPlayerState() == PlayerState.Idle && Physics.Raycast(transform.position, transform.forward, out rayHit, talkDistance, talkLayerMask))
		{
			if (rayHit.collider.tag == "Npc")
			{
				if (Input.GetKeyDown(KeyCode.E))
				{
					StartTalking(rayHit.collider.GetComponent<Npc>());
				}
				pressEToTalkTo.SetActive(true);
			}
			else if (rayHit.collider.tag == "Weapon")
			{
				if (Input.GetKeyDown(KeyCode.E))
				{
					StartCoroutine(MoveWeaponTowardsPlayer(rayHit.collider.gameObject));
				}
				pressEToTalkTo.SetActive(true);
			}
			else if (rayHit.collider.tag == "Gramophone")
			{
				if (Input.GetKeyDown(KeyCode.E))
				{
					// E toggles it, stopping a playing gramophone or starting a silent one.
					AudioSource gramophone = rayHit.collider.GetComponent<AudioSource>();
					if (gramophone.isPlaying)
					{
						gramophone.Stop();
					}
					else
					{
						gramophone.Play();
					}
				}
				pressEToTalkTo.SetActive(true);
			}
		}
		
		if (GetPlayerState() == PlayerState.Talking)
		{
			// Aims 0.8 units above the npc's origin, and Slerp moves a fixed fraction each frame;
			// with slerpTime 0.1, a tenth of the remaining angle is turned per frame, so the speed
			// depends on frame rate.
			Quaternion rotation = Quaternion.LookRotation(_npc.transform.position + new Vector3(0f, 0.8f, 0f) - transform.position);
			transform.rotation = Quaternion.Slerp(transform.rotation, rotation, slerpTime);
		}
		
		// J opens the notebook from Idle and closes it from Notebook, while Escape can only close
		// it; in other states both keys do nothing.
		if (Input.GetKeyDown(KeyCode.J))
		{
			if (GetPlayerState() == PlayerState.Idle)
			{
				EnterGUIMode();
				notebook.Show();
				BeginState(PlayerState.Notebook);
			}
			else if (GetPlayerState() == PlayerState.Notebook)
			{
				LeaveGUIMode();
				notebook.Hide();
				BeginState(PlayerState.Idle);
			}
		}
		
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (GetPlayerState() == PlayerState.Notebook)
			{
				LeaveGUIMode();
				notebook.Hide();
				BeginState(PlayerState.Idle);
			}
		}
	}
	
	void CheckAllNpcsForChasing()
	{
		// Chase states are left unchanged while the player is talking.
		if (GetPlayerState() != PlayerState.Talking)
		{
			Npc chaseNpc = null;

			// first, check if the audio for a chasing npc is already playing,
			// because we do not want to terminate it in case
			// some other npc has a direct line of sight and the chasing one does not
			if (!audio.isPlaying) // since only chasing npcs play audio
			{
				foreach (Npc npc in FindObjectsOfType(typeof(Npc)))
				{
					Vector3 path = npc.transform.position - transform.position;
					RaycastHit rayHit;
					// The 0.2 radius sphere cast misses only when nothing on
					// chasingRaycastLayerMask lies between player and npc, which counts as line of
					// sight.
					if (!Physics.SphereCast(transform.position, 0.2f, path, out rayHit, path.magnitude, chasingRaycastLayerMask))
					{
						if (chaseNpc == null)
						{
							chaseNpc = npc;
						}
						else
						{
							// two npcs are already chasing, so quit chasing for both
							foreach (Npc npc2 in FindObjectsOfType(typeof(Npc)))
							{
								if (npc2.GetNpcState() == NpcState.ChasingPlayer)
								{
									npc2.BeginState(NpcState.Idle);
								}
							}
							// Returning skips the assignment below, so with two or more npcs in
							// sight, none chases.
							return;
						}
					}
				}
			}
			
			// no other npc is chasing, so only set one npc as chasing, and quit chasing the others
			foreach (Npc npc in FindObjectsOfType(typeof(Npc)))
			{
				// Every chasing npc except chaseNpc is set to Idle; when chaseNpc is null, all of
				// them are.
				if (npc.GetNpcState() == NpcState.ChasingPlayer)
				{
					if (npc != chaseNpc)
					{
						npc.BeginState(NpcState.Idle);
					}
				}
			}
			if (chaseNpc != null)
			{
				// Issued again every frame while this npc stays the only one in sight.
				chaseNpc.BeginState(NpcState.ChasingPlayer);
			}
		}
	}
	
	/// <summary>
	/// Moves the weapon to rootPlayerObject at weaponPickupSpeed units per second until it is
	/// within 0.1 units; at speed 5 from 2 units away, that takes about 0.4 seconds.
	/// </summary>
	IEnumerator MoveWeaponTowardsPlayer(GameObject weapon)
	{
		Destroy(weapon.rigidbody); // instantaneous, so rigidbody can be removed now
		Destroy(weapon.collider); // so the ray no longer finds it and a second E cannot pick it up again
		
		while (Vector3.Distance(rootPlayerObject.transform.position, weapon.transform.position) > 0.1f)
		{
			// MoveTowards never overshoots the target, so the distance check is eventually met.
			weapon.transform.position = Vector3.MoveTowards(weapon.transform.position, rootPlayerObject.transform.position, weaponPickupSpeed * Time.deltaTime);
			yield return new WaitForEndOfFrame();
		}
		Destroy(weapon);
		weaponFoundText.FadeOut();
		audio.clip = foundMurderWeapon;
		audio.Play();
		Notebook.instance.FoundWeapon(weapon.GetComponent<Weapon>());
		yield return 0;
	}
	
	public void Die()
	{
		// Repeated calls do not replay the death animation or start a second ending coroutine.
		if (GetPlayerState() != PlayerState.Dead)
		{
			BeginState(PlayerState.Dead);
		}
	}
	
	void StartTalking(Npc npc)
	{
		audio.Stop(); // since a chasing npc may control it
		EnterGUIMode();
		BeginState(PlayerState.Talking);
		// Must be set before the next Update, because the Talking branch reads _npc's transform.
		_npc = npc;
		DialogueSystem.instance.StartDialogueWithNpc(npc);
	}
	
	public void EndTalking()
	{
		LeaveGUIMode();
		BeginState(PlayerState.Idle);
		// Cleared only after the state has left Talking, so Update never reads it as null.
		_npc = null;
	}
	
	public void EnterGUIMode()
	{
		// LeaveGUIMode reverses exactly these four settings.
		mouseLook1.enabled = false;
		mouseLook2.enabled = false;
		Screen.showCursor = true;
		fpsController.enabled = false;
	}
	
	public void LeaveGUIMode()
	{
		mouseLook1.enabled = true;
		mouseLook2.enabled = true;
		Screen.showCursor = false;
		fpsController.enabled = true;
	}
}

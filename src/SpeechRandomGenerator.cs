/*
 * Builds a random murder scenario when play starts and checks speech data on demand. Awake
 * shuffles weapons and rooms, spawns the first weapon at a random spawn point, places the body in
 * the first room, rings the NPCs around it, binds each NPC to a distinct speech and fills the
 * speech templates into each NPC. Template filling reads the shuffled rooms, weapons and
 * speech-to-NPC bindings, so those steps must run before AssignSpeeches. RunTestAll repeats the
 * shuffling and binding without moving anything, then checks every line of every speech can be
 * voiced.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class SpeechRandomGenerator : MonoBehaviour {
	public GameObject deadBody;
	public float npcDistanceFromDeadBody;
    public Speech[] speeches;
	/// <summary>
	/// Set by ShuffleRooms; until then ReplaceStrings cannot run.
	/// </summary>
	Room[] rooms;
	/// <summary>
	/// Shuffled in place; after shuffling index 0 is the weapon that gets spawned, and each entry
	/// must carry a Weapon component for ReplaceStrings.
	/// </summary>
	public GameObject[] weapons;

	public SoundDatabase soundDatabase;
	public bool testAllNow;

	/// <summary>
	/// Runs only in play mode because the component also executes in the editor.
	/// </summary>
	void Awake() {
		if (Application.isPlaying) {
			ClearNpcSpeechAssignments();
			ShuffleWeapons();
			SpawnMurderWeapon();
			ShuffleRooms();
			SetDeadBodyPosition();
			SetNpcsAroundDeadBody();
			ChooseRandomSpeeches();
			AssignSpeeches();
		}
	}

	// Update is called once per frame
	void Update () {
		// Inspector toggle that runs the test once and then resets itself.
		if (testAllNow) {
			RunTestAll();
			testAllNow = false;
		}
	}

	void ClearNpcSpeechAssignments ()
	{
        foreach (Speech speech in speeches) 
		{
            speech.npc = null;
		}
	}

	/// <summary>
	/// Draws without replacement from a copy, giving a random permutation: with three weapons the
	/// picks come from 3, then 2, then 1 remaining.
	/// </summary>
	void ShuffleWeapons () {
		List<GameObject> weaponsList = new List<GameObject>();
		foreach (GameObject weapon in weapons) {
			weaponsList.Add(weapon);
		}
		for (int i = 0; i < weapons.Length; i++) {
			int randomIndex = UnityEngine.Random.Range(0, weaponsList.Count);
			weapons[i] = weaponsList[randomIndex];
			weaponsList.RemoveAt(randomIndex);
		}
	}

	/// <summary>
	/// Needs at least one WeaponSpawnPoint in the scene; the spawned copy keeps the prefab's
	/// rotation.
	/// </summary>
	void SpawnMurderWeapon () {
		List<WeaponSpawnPoint> spawnPoints = new List<WeaponSpawnPoint>();
	
		foreach (WeaponSpawnPoint spawnPoint in FindObjectsOfType(typeof(WeaponSpawnPoint))) {
			spawnPoints.Add(spawnPoint);
		}
		
		WeaponSpawnPoint currentSpawnPoint = spawnPoints[UnityEngine.Random.Range(0, spawnPoints.Count)];
		Instantiate(weapons[0], currentSpawnPoint.transform.position, weapons[0].transform.rotation);
	}
	
	/// <summary>
	/// Collects every Room in the scene into a random order, drawn the same way as the weapons.
	/// </summary>
	void ShuffleRooms () {
		List<Room> roomsList = new List<Room>();
		
		foreach (Room room in FindObjectsOfType(typeof(Room))) {
			roomsList.Add(room);
		}
		
		rooms = new Room[roomsList.Count];
		for (int i = 0; i < rooms.Length; i++) {
			int randomIndex = UnityEngine.Random.Range(0, roomsList.Count);
			rooms[i] = roomsList[randomIndex];
			roomsList.RemoveAt(randomIndex);
		}
	}
	
	void SetDeadBodyPosition () {
		// The body goes to the first shuffled room's position but is parented under that room's
		// parent, not the room.
		deadBody.transform.position = rooms[0].transform.position;
		deadBody.transform.parent = rooms[0].transform.parent;
	}
	
	void SetNpcsAroundDeadBody () {
		Npc[] npcs = (Npc[])FindObjectsOfType(typeof(Npc));
		
		// NPCs are spread evenly on a circle of radius npcDistanceFromDeadBody: four NPCs sit 90
		// degrees apart, each raised 1.5 units.
		float angle = 360.0f / npcs.Length;
		for (int i = 0; i < npcs.Length; i++) {
			Vector3 forward = Quaternion.Euler(0.0f, angle * i, 0.0f) * Vector3.forward * npcDistanceFromDeadBody;
			Vector3 newPosition = deadBody.transform.position + forward + new Vector3(0.0f, 1.5f, 0.0f);
			npcs [i].transform.position = newPosition; 
			// Facing uses the flattened direction to the body so the NPC turns only around the
			// vertical axis.
			npcs [i].transform.rotation = Quaternion.LookRotation (Utility.ConvertTo2DVector (deadBody.transform.position - newPosition)); 
		}
	}
	
	/// <summary>
	/// Only speeches not yet bound to an NPC are candidates; null when all are bound.
	/// </summary>
	Speech GetRandomSpeech() {
		List<Speech> availableSpeeches = new List<Speech>();
		
		foreach (Speech speech in speeches) 
		{
			if (speech.npc == null) 
			{
				availableSpeeches.Add(speech);
			}
		}

		if (availableSpeeches.Count == 0) {
			Debug.LogError("No available Speeches");
			return null;
		}

		return availableSpeeches[UnityEngine.Random.Range(0, availableSpeeches.Count)];
	}
	
	void ChooseRandomSpeeches() 
	{
		Npc[] npcs = (Npc[])FindObjectsOfType(typeof(Npc));

		// Equal counts guarantee every NPC finds a free speech, so no two NPCs share one.
		if (npcs.Length != speeches.Length) 
		{
			Debug.LogError("Npcs.length must be equal to speeches.length");
			return;
		}

		foreach (Npc npc in npcs) 
		{
			Speech speech = GetRandomSpeech();
			speech.npc = npc;
		}
	}

	/// <summary>
	/// Picks one random line of each kind per bound speech, fills placeholders and copies the lines
	/// and murderer flag onto its NPC; each of the four arrays must be non-empty, which RunTestAll
	/// reports.
	/// </summary>
	public void AssignSpeeches()
	{
		foreach (Speech speech in speeches) 
		{
			// No speech is bound when ChooseRandomSpeeches found the counts different.
			if (speech.npc == null) {
				continue;
			}
			string whereWereYou = speech.whereWereYou[UnityEngine.Random.Range(0, speech.whereWereYou.Length)];
			string whoDoYouThinkDidIt = speech.whoDoYouThinkDidIt[UnityEngine.Random.Range(0, speech.whoDoYouThinkDidIt.Length)];
			string actingSuspiciously = speech.actingSuspiciously[UnityEngine.Random.Range(0, speech.actingSuspiciously.Length)];
			string greeting = speech.greeting[UnityEngine.Random.Range(0, speech.greeting.Length)];

			whereWereYou = ReplaceStrings(whereWereYou);
			whoDoYouThinkDidIt = ReplaceStrings(whoDoYouThinkDidIt);
			actingSuspiciously = ReplaceStrings(actingSuspiciously);
			greeting = ReplaceStrings(greeting);

			speech.npc.whereWereYou = whereWereYou;
			speech.npc.whoDoYouThinkDidIt = whoDoYouThinkDidIt;
			speech.npc.actingSuspiciously = actingSuspiciously;
			speech.npc.greeting = greeting;
			speech.npc.isMurderer = speech.isMurderer;
		}
	}

	/// <summary>
	/// Rebinds speeches and reshuffles so placeholders resolve, without spawning or moving objects,
	/// then voices every line with every voice; each empty array, unvoiceable line or wrong
	/// murderer count adds one failure.
	/// </summary>
	public void RunTestAll() 
	{
		int numberOfFailures = 0;
		Debug.ClearDeveloperConsole();
		Debug.Log("---Test All---");
		numberOfFailures += TestOnlyOneMurderer();
		ClearNpcSpeechAssignments();
		ShuffleWeapons();
		ShuffleRooms();
		ChooseRandomSpeeches();
		for (int voiceId = 0; voiceId < soundDatabase.voices.Length; voiceId++) 
		{
			Debug.Log("--Voice: " + soundDatabase.voices[voiceId].name + "--");
			for (int i = 0; i < speeches.Length; i++) 
			{
				Speech speech = speeches[i];

				if (speech.greeting.Length <= 0) 
				{
					Debug.LogError("Array greeting of speech " + i + " has length of 0");
					numberOfFailures++;
				}
				
				if (speech.whereWereYou.Length <= 0) 
				{
					Debug.LogError("Array whereWereYou of speech " + i + " has length of 0");
					numberOfFailures++;
				}
				
				if (speech.whoDoYouThinkDidIt.Length <= 0) 
				{
					Debug.LogError("Array whoDoYouThinkDidIt of speech " + i + " has length of 0");
					numberOfFailures++;
				}
				
				if (speech.actingSuspiciously.Length <= 0) 
				{
					Debug.LogError("Array actingSuspiciously of speech " + i + " has length of 0");
					numberOfFailures++;
				}

				numberOfFailures += TestStrings(speech.greeting, voiceId);
				numberOfFailures += TestStrings(speech.whereWereYou, voiceId);
				numberOfFailures += TestStrings(speech.whoDoYouThinkDidIt, voiceId);
				numberOfFailures += TestStrings(speech.actingSuspiciously, voiceId);
			}
		}

		if (numberOfFailures == 0) {
			Debug.Log ("---Test All Succeeded---");
		} else {
			Debug.Log ("---Test All Failed with " + numberOfFailures + " error(s)---");
		}
	}

	/// <summary>
	/// Returns one failure when zero or several speeches are marked as murderer.
	/// </summary>
	int TestOnlyOneMurderer()
	{
		int numberOfMurderers = 0;
		
		foreach (Speech speech in speeches) 
		{
			if (speech.isMurderer) {
				numberOfMurderers++;
			}
		}
		
		if (numberOfMurderers != 1) {
			Debug.LogError(numberOfMurderers + " murderers specified instead of 1");
			return 1;
		}
		
		return 0;
	}
	
	/// <summary>
	/// Counts lines whose filled text has any part with no matching clip for that voice.
	/// </summary>
	int TestStrings (string[] text, int voiceId)
	{
		int numberOfFailures = 0;
		foreach (string line in text)
		{
			if (soundDatabase.TextToSpeech(ReplaceStrings(line), voiceId) == null)
			{
				numberOfFailures++;
			}
		}

		return numberOfFailures;
	}

	/// <summary>
	/// Placeholders index the arrays in their current order: "&lt;room0&gt;" becomes the body's
	/// room, "&lt;weapon0&gt;" the spawned weapon and "&lt;name2&gt;" the NPC bound to the third
	/// speech.
	/// </summary>
	string ReplaceStrings (string text)
	{
		for (int i = 0; i < speeches.Length; i++) 
		{
			text = text.Replace("<name" + i + ">", speeches[i].npc.npcName);	
		}
		
		for (int i = 0; i < rooms.Length; i++) {
			text = text.Replace("<room" + i + ">", rooms[i].roomName);
		}
		
		for (int i = 0; i < weapons.Length; i++) {
			text = text.Replace("<weapon" + i + ">", weapons[i].GetComponent<Weapon>().weaponName);
		}

		return text;
	}
}

/// <summary>
/// One NPC's pool of lines; a speech is unassigned while npc is null.
/// </summary>
[System.Serializable]
public class Speech 
{
	public String[] whereWereYou;
    public String[] whoDoYouThinkDidIt;
	public String[] actingSuspiciously;
	public String[] greeting;

	public Npc npc;
	public bool isMurderer;
}

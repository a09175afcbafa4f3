// The small house that the example plays and the tests reuse: every script of the game, set as a
// scene would set it. Clips are blank placeholders (silence).
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public static class House
{
	/// <summary>
	/// Unity's built-in Ignore Raycast layer; the body trigger goes on it, and both player masks
	/// below clear its bit.
	/// </summary>
	public const int IgnoreRaycastLayer = 2;
	public const int NpcLayer = 8;

	/// <summary>
	/// Filled by Make as Build runs, and returned by Build; a repeated name would replace the
	/// earlier entry.
	/// </summary>
	static Dictionary<string, GameObject> objects;

	/// Builds the house in the stand-in's scene and hands back its objects by name.
	public static Dictionary<string, GameObject> Build()
	{
		objects = new Dictionary<string, GameObject>();
		GameObject house = Make("House", 0, 0, 0);
		// The floor's top is at y = 0, and the outer walls, 0.5 thick, enclose x from -15 to 15
		// and z from -5 to 5.
		Box("Floor", 0, -0.5f, 0, 30, 1, 10, house);
		Box("WallNorth", 0, 1.5f, 5.25f, 30, 3, 0.5f, house);
		Box("WallSouth", 0, 1.5f, -5.25f, 30, 3, 0.5f, house);
		Box("WallWest", -15.25f, 1.5f, 0, 0.5f, 3, 10, house);
		Box("WallEast", 15.25f, 1.5f, 0, 0.5f, 3, 10, house);
		// The inner walls leave a doorway at their north end.
		Box("WallLibrary", -5, 1.5f, -1, 0.5f, 3, 8, house);
		// Centred at z = -1 with depth 8, each inner wall spans z from -5 to 3, so the doorway is
		// the 2 units up to the north wall's face at z = 5.
		Box("WallKitchen", 5, 1.5f, -1, 0.5f, 3, 8, house);
		string[] rooms = { "library", "hall", "kitchen" };
		for (int i = 0; i < rooms.Length; i++)
		{
			Make(rooms[i], -10 + 10 * i, 0, 0, house).AddComponent<Room>().roomName = rooms[i];
		}
		for (int i = 0; i < 6; i++)
		{
			// x runs -12, -7.2, -2.4, 2.4, 7.2, 12 while z alternates -3 and 3, giving each room
			// two waypoints on opposite sides.
			GameObject waypoint = Make("Waypoint" + i, -12 + 4.8f * i, 0, i % 2 == 0 ? -3 : 3);
			waypoint.tag = "Waypoint";
			waypoint.AddComponent<Waypoint>();
		}
		Make("WaypointCollection", 0, 0, 0).AddComponent<WaypointCollection>();

		GameObject prefabs = Make("Prefabs", 0, -100, 0);
		// Inactive, so the weapons under it stay out of the scene's frames and physics; they serve
		// only as the array handed to the generator.
		prefabs.SetActive(false);
		string[] weaponNames = { "knife", "rope", "candlestick" };
		GameObject[] weapons = weaponNames.Select(weaponName => Box(weaponName, 0, -100, 0, 0.3f, 0.3f, 0.3f, prefabs)).ToArray();
		foreach (GameObject weapon in weapons)
		{
			weapon.tag = "Weapon";
			weapon.AddComponent<Weapon>().weaponName = weapon.name;
			weapon.AddComponent<Rigidbody>();
		}
		// The two spawn points sit in opposite corners, library north-west and kitchen south-east;
		// y 0.15 is half a 0.3 weapon box, so a box centred there meets the floor top.
		Make("SpawnA", -13, 0.15f, 4).AddComponent<WeaponSpawnPoint>();
		Make("SpawnB", 13, 0.15f, -4).AddComponent<WeaponSpawnPoint>();

		GameObject body = Make("Body", 0, 0, 0);
		body.AddComponent<DeadBody>();
		Sound(body, "scream", 1);
		// A 4 × 2 × 4 trigger around the body: the player's capsule, radius 0.4, starting at z =
		// -4 and walking north, enters it once its centre passes z = -2.4.
		GameObject bodyTrigger = Box("BodyTrigger", 0, 0, 0, 4, 2, 4, body);
		bodyTrigger.GetComponent<BoxCollider>().isTrigger = true;
		bodyTrigger.layer = IgnoreRaycastLayer;
		bodyTrigger.AddComponent<ScreamTrigger>();

		string[] names = { "Anna", "Boris", "Clara", "David" };
		for (int i = 0; i < names.Length; i++)
		{
			GameObject npcObject = Make(names[i], 0, 1.5f, 0);
			npcObject.tag = "Npc";
			npcObject.layer = NpcLayer;
			npcObject.AddComponent<CapsuleCollider>().radius = 0.4f;
			npcObject.AddComponent<AudioSource>();
			npcObject.AddComponent<SpeechSource>().voiceId = i % 2;
			Npc npc = npcObject.AddComponent<Npc>();
			npc.npcName = names[i];
			npc.walkSpeed = 1.5f;
			npc.chaseSpeed = 3;
			// Npc stops a chase this far short of the player, and only a murderer that gets there
			// kills the player.
			npc.catchDistance = 1.2f;
			npc.waitTime = 4;
		}
		// Greeting, where were you, who do you think did it, who acted suspiciously; speech 0 is the
		// murderer's.
		string[][] lines =
		{
			new[] { "Good evening, I am <name0>.", "I was in the <room2>.", "I think <name1> did that, with the <weapon1>.", "<name2> was in the <room0> with the <weapon0>." },
			new[] { "Good evening, I am <name1>.", "I was in the <room1> with <name3>.", "I think <name0> did that.", "<name0> was in the <room0>." },
			new[] { "Good evening, I am <name2>.", "I was in the <room2> alone.", "I think <name3> did that.", "<name0> had the <weapon0>." },
			new[] { "Good evening, I am <name3>.", "I was in the <room1> with <name1>.", "I think <name2> did that.", "Nobody, I was with <name1>." },
		};
		// Each answer becomes a one-element array, and only row 0 is marked as the murderer; which
		// NPC gets which Speech is not decided here.
		Speech[] speeches = lines.Select((speech, i) => new Speech { greeting = new[] { speech[0] }, whereWereYou = new[] { speech[1] }, whoDoYouThinkDidIt = new[] { speech[2] }, actingSuspiciously = new[] { speech[3] }, isMurderer = i == 0 }).ToArray();

		// One blank clip per word that the lines and names can need, for each voice.
		string[] words = lines.SelectMany(speech => speech).Concat(names).Concat(rooms).Concat(weaponNames)
			.SelectMany(text => Regex.Split(text.ToLower(), "[^a-z0-9<>]+")).Where(word => word != "" && !word.Contains('<')).Distinct().ToArray();
		SoundDatabase soundDatabase = Make("SoundDatabase", 0, 0, 0).AddComponent<SoundDatabase>();
		soundDatabase.voices = new[] { "low", "high" }.Select(voice => new Voice { name = voice, audioClips = words.Select(word => Clip(word, 0.1f)).ToArray() }).ToArray();
		soundDatabase.makeLouderFactor = 2;
		SpeechRandomGenerator generator = Make("SpeechGenerator", 0, 0, 0).AddComponent<SpeechRandomGenerator>();
		generator.deadBody = body;
		generator.npcDistanceFromDeadBody = 2;
		generator.speeches = speeches;
		generator.weapons = weapons;
		generator.soundDatabase = soundDatabase;

		// With the capsule's default height of 2, its bottom starts at y 0.05, just above the
		// floor top.
		GameObject playerBody = Make("PlayerBody", 0, 1.05f, -4);
		playerBody.tag = "Player";
		playerBody.AddComponent<RigidbodyFPSWalker>().speed = 4;
		playerBody.GetComponent<CapsuleCollider>().radius = 0.4f;
		GameObject camera = Make("PlayerCamera", 0, 1.65f, -4, playerBody);
		Player player = camera.AddComponent<Player>();
		player.rootPlayerObject = playerBody;
		player.fpsController = playerBody.AddComponent<FPSController>();
		player.mouseLook1 = playerBody.AddComponent<MouseLook>();
		player.mouseLook2 = camera.AddComponent<MouseLook>();
		camera.AddComponent<AudioSource>();
		camera.AddComponent<Animation>();
		player.deathAnimationRoot = camera;
		player.talkDistance = 3;
		player.talkLayerMask = ~(1 << IgnoreRaycastLayer);
		// << binds tighter than |, so this is ~(4 | 256) = ~260, clearing the Ignore Raycast and
		// NPC layers; the talk mask above is ~4.
		player.chasingRaycastLayerMask = ~(1 << IgnoreRaycastLayer | 1 << NpcLayer);
		player.slerpTime = 0.1f;
		player.weaponPickupSpeed = 5;
		player.foundMurderWeapon = Clip("found", 1);
		player.foundDeadBody = Clip("found body", 1);
		player.initialMovementRestrictionTime = 3;
		player.deathEndingDelay = 2;
		player.pressEToTalkTo = Text("PressE", "Press E").gameObject;
		// Starts at alpha 0, which the screen print skips, until a fade sets it to 1 and lowers it
		// over fadeTime.
		player.weaponFoundText = Text("WeaponFound", "You found the murder weapon!", 0).gameObject.AddComponent<FadeOutGUIText>();
		player.weaponFoundText.fadeTime = 2;
		GameObject redFlash = Make("RedFlash", 0, 0, 0);
		redFlash.AddComponent<GUITexture>().color = new Color(1, 0, 0, 0);
		player.deathRedFlash = redFlash.AddComponent<FadeOutGUITexture>();
		player.deathRedFlash.fadeTime = 1;
		player.deathEnding = Text("DeathEnding", "You were murdered. The end.").gameObject;
		player.deathEnding.SetActive(false);
		player.notebook = Text("Notebook", "Notebook: a body in the house.").gameObject.AddComponent<Notebook>();
		Text("Dialogue", "").gameObject.AddComponent<DialogueSystem>();
		player.rain = Sound(Make("Rain", 0, 3, 0), "rain", 60);

		GameObject gramophone = Box("Gramophone", 3, 0.5f, -4, 0.6f, 1, 0.6f);
		gramophone.tag = "Gramophone";
		Sound(gramophone, "music", 30);
		RandomOffsetAudioLoop thunder = Sound(Make("Thunder", 0, 5, 0), "thunder", 2).gameObject.AddComponent<RandomOffsetAudioLoop>();
		thunder.minOffset = 10;
		thunder.maxOffset = 30;
		GameObject intro = Text("Intro", "A body was found in the house. Talk to the guests and find the murder weapon.").gameObject;
		Text("IntroButton", "[OK]").gameObject.AddComponent<SetInactiveOnButtonClicked>().targetGameObject = intro;
		// Text makes objects without a parent, so the button is moved under the intro here; it
		// then leaves the active hierarchy when the intro is deactivated.
		objects["IntroButton"].transform.parent = intro.transform;
		return objects;
	}

	/// Turns the player's body and camera to face target, as the mouse would.
	public static void Look(Dictionary<string, GameObject> house, Vector3 target)
	{
		Transform body = house["PlayerBody"].transform, camera = house["PlayerCamera"].transform;
		// The body's direction passes through Utility.ConvertTo2DVector, while the camera takes
		// the full one: seen from (0, 1.65, -4), the origin pitches the camera down by atan(1.65 /
		// 4), about 22°.
		body.rotation = Quaternion.LookRotation(Utility.ConvertTo2DVector(target - body.position));
		camera.rotation = Quaternion.LookRotation(target - camera.position);
	}

	static GameObject Make(string name, float x, float y, float z, GameObject parent = null)
	{
		GameObject gameObject = new GameObject(name);
		gameObject.transform.position = new Vector3(x, y, z);
		if (parent != null) gameObject.transform.parent = parent.transform;
		objects[name] = gameObject;
		return gameObject;
	}

	static GameObject Box(string name, float x, float y, float z, float width, float height, float depth, GameObject parent = null)
	{
		GameObject gameObject = Make(name, x, y, z, parent);
		gameObject.AddComponent<BoxCollider>().size = new Vector3(width, height, depth);
		return gameObject;
	}

	/// <summary>
	/// These are blank mono clips at 100 samples a second, so 0.1 s gives 10 samples; the cast
	/// truncates, so anything under 0.01 s gives none.
	/// </summary>
	static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 100), 1, 100, false, false);

	static AudioSource Sound(GameObject gameObject, string clip, float seconds)
	{
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.clip = Clip(clip, seconds);
		return source;
	}

	static GUIText Text(string name, string text, float alpha = 1)
	{
		GUIText guiText = Make(name, 0, 0, 0).AddComponent<GUIText>();
		guiText.text = text;
		guiText.color = new Color(1, 1, 1, alpha);
		return guiText;
	}
}

using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The stand-in's scene and the scripts' instance fields are static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
	static Npc[] Npcs() => (Npc[])Object.FindObjectsOfType(typeof(Npc));

	/// <summary>
	/// ConvertTo2DVector drops the height, as the last test shows ((1, 2, 3) becomes (1, 0, 3)), so
	/// this is the distance on the floor plane only.
	/// </summary>
	static float LevelDistance(Vector3 a, Vector3 b) => Utility.ConvertTo2DVector(a - b).magnitude;

	/// <summary>
	/// Compares by absolute distance, not per component, and puts both vectors in the failure
	/// message.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) => Assert.True(Vector3.Distance(expected, actual) < tolerance, expected + " expected, " + actual + " found");

	[Fact]
	public void NewRoundSpawnsTheWeaponMovesTheBodyAndRingsTheNpcsWithTheirOwnSpeeches()
	{
		// Speeds are zeroed before the first frame, so the NPCs are still where the new round
		// placed them when they are checked.
		Game game = new Game();
		foreach (Npc npc in Npcs()) npc.walkSpeed = 0;
		Engine.Step(0.02f);
		SpeechRandomGenerator generator = game.Get<SpeechRandomGenerator>("SpeechGenerator");
		// The weapon is found as the only object whose name Instantiate gave the "(Clone)" suffix,
		// and its name also ties it to the first entry of weapons.
		GameObject weapon = Engine.objects.Single(o => o.name.EndsWith("(Clone)"));
		Assert.Equal(generator.weapons[0].name + "(Clone)", weapon.name);
		Assert.Contains(new[] { "SpawnA", "SpawnB" }, point => LevelDistance(game.house[point].transform.position, weapon.transform.position) < 0.01f);
		Vector3 body = game.house["Body"].transform.position;
		// Exactly one room may sit at the body's position, and that room is the one the murderer's
		// line must name.
		Room room = new[] { "library", "hall", "kitchen" }.Select(name => game.Get<Room>(name)).Single(r => Vector3.Distance(r.transform.position, body) < 0.01f);
		foreach (Npc npc in Npcs())
		{
			// Each NPC stands 2 units from the body on the floor, 1.5 units above it, and faces it
			// along the floor plane.
			Assert.Equal(2, LevelDistance(npc.transform.position, body), 3);
			Assert.Equal(1.5f, npc.transform.position.y - body.y, 3);
			Near(Utility.ConvertTo2DVector(body - npc.transform.position).normalized, npc.transform.forward);
			Assert.Equal("Good evening, I am " + npc.npcName + ".", npc.greeting);
		}
		// Four distinct positions, so no two NPCs share a spot around the body.
		Assert.Equal(4, Npcs().Select(npc => npc.transform.position.ToString()).Distinct().Count());
		// The first speech's NPC is the only murderer, and the third speech's NPC is the one the
		// murderer's suspicious line names.
		Npc murderer = generator.speeches[0].npc;
		Assert.Equal(new[] { murderer }, Npcs().Where(npc => npc.isMurderer));
		Assert.Equal(generator.speeches[2].npc.npcName + " was in the " + room.roomName + " with the " + weapon.GetComponent<Weapon>().weaponName + ".", murderer.actingSuspiciously);
	}

	[Fact]
	public void NewRoundLogsAnErrorWhenNpcsAndSpeechesDiffer()
	{
		Game game = new Game();
		// With one NPC inactive, the count of NPCs the round finds no longer matches the number of
		// speeches.
		game.house["David"].SetActive(false);
		Engine.Step(0.02f);
		Assert.Contains("Error: Npcs.length must be equal to speeches.length", game.Output);
	}

	[Fact]
	public void TickingTestAllInTheEditorRunsItOnceAndSucceeds()
	{
		// playing false runs the scene as in the editor; five frames pass with the flag set, yet
		// success is printed once, so the check clears its own flag after one run.
		Game game = new Game(playing: false);
		Engine.Step(0.02f);
		SpeechRandomGenerator generator = game.Get<SpeechRandomGenerator>("SpeechGenerator");
		generator.testAllNow = true;
		game.Run(0.1f);
		Assert.Equal(1, game.Count("---Test All Succeeded---"));
		Assert.False(generator.testAllNow);
	}

	[Fact]
	public void TestAllCountsMurderersEmptyArraysAndUnspeakableLinesForEachVoice()
	{
		Game game = new Game();
		Engine.Step(0.02f);
		SpeechRandomGenerator generator = game.Get<SpeechRandomGenerator>("SpeechGenerator");
		// A second murderer, an empty greeting list and a line with a word no voice has a clip for
		// together must produce five errors.
		generator.speeches[1].isMurderer = true;
		generator.speeches[2].greeting = new string[0];
		generator.speeches[3].whereWereYou = new[] { "I was asleep." };
		generator.testAllNow = true;
		Engine.Step(0.02f);
		Assert.Contains("Error: 2 murderers specified instead of 1", game.Output);
		Assert.Contains("---Test All Failed with 5 error(s)---", game.Output);
	}

	[Fact]
	public void TickingMakeLouderScalesEverySampleOnce()
	{
		Game game = new Game();
		Engine.Step(0.02f);
		SoundDatabase soundDatabase = game.Get<SoundDatabase>("SoundDatabase");
		AudioClip clip = soundDatabase.voices[1].audioClips.Last();
		// Every sample starts at 0.25; after five frames it must be exactly 0.5, one doubling,
		// where a doubling on each frame would reach 8.
		clip.SetData(Enumerable.Repeat(0.25f, clip.samples).ToArray(), 0);
		soundDatabase.makeLouderNow = true;
		game.Run(0.1f);
		float[] samples = new float[clip.samples];
		clip.GetData(samples, 0);
		Assert.All(samples, sample => Assert.Equal(0.5f, sample));
		Assert.False(soundDatabase.makeLouderNow);
	}

	[Fact]
	public void SpeakingPlaysTheLongestMatchingClipsOneAfterAnother()
	{
		Game game = new Game();
		Engine.Step(0.02f);
		// Capitals and the exclamation mark are dropped, since the clips played are named "i",
		// "was", "in", "the", "hall".
		game.Get<SpeechSource>("Anna").SpeakText("I WAS in the hall!");
		game.Run(0.1f);
		// After 0.1 s the second word has not played yet, so the clips play in turn and do not
		// start together.
		Assert.DoesNotContain("Anna plays was", game.Output);
		game.Run(2);
		Assert.Equal(new[] { "i", "was", "in", "the", "hall" }, Regex.Matches(game.Output, "Anna plays (.*)").Select(match => match.Groups[1].Value));
	}

	[Fact]
	public void SpeakingAWordWithNoClipLogsAnErrorAndGivesNoClips()
	{
		Game game = new Game();
		Engine.Step(0.02f);
		// One word without a clip makes the whole call give null rather than a partial list.
		Assert.Null(SoundDatabase.instance.TextToSpeech("I was asleep", 0));
		Assert.Contains("Error: No audio clip found for asleep", game.Output);
	}

	[Fact]
	public void TalkingGreetsAnswersTheThreeQuestionsAndEndsOnEscape()
	{
		Game game = new Game();
		game.Run(0.1f);
		Npc npc = game.Get<Npc>("Anna");
		Vector3 body = game.house["Body"].transform.position;
		// Puts the player 1.5 units from Anna on the far side from the body, so nothing stands
		// between them, and then turns the view to her.
		game.Stand(npc.transform.position + Utility.ConvertTo2DVector(npc.transform.position - body).normalized * 1.5f);
		House.Look(game.house, npc.transform.position);
		Engine.Step(0.02f);
		// The prompt must appear before E is pressed, since E acts only on what is in view.
		Assert.True(game.house["PressE"].activeSelf);
		game.Press(KeyCode.E);
		Assert.Equal(NpcState.TalkingToPlayer, npc.GetNpcState());
		Assert.True(Screen.showCursor);
		Assert.False(game.Get<FPSController>("PlayerBody").enabled);
		GUIText dialogue = game.Get<GUIText>("Dialogue");
		Assert.StartsWith("Anna: " + npc.greeting + "\n1: Where were you?", dialogue.text);
		game.Run(1);
		Assert.Contains("sound: Anna plays good", game.Output);
		Transform camera = game.house["PlayerCamera"].transform;
		// After a second the camera faces a point 0.8 above the NPC's position, within 0.05.
		Near((npc.transform.position + new Vector3(0, 0.8f, 0) - camera.position).normalized, camera.forward, 0.05f);
		string[] answers = { npc.whereWereYou, npc.whoDoYouThinkDidIt, npc.actingSuspiciously };
		KeyCode[] keys = { KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3 };
		for (int i = 0; i < 3; i++)
		{
			game.Press(keys[i]);
			Assert.StartsWith("Anna: " + answers[i] + "\n", dialogue.text);
		}
		// J must not open the notebook while a conversation is running.
		game.Press(KeyCode.J);
		Assert.False(game.Get<GUIText>("Notebook").enabled);
		game.Press(KeyCode.Escape);
		Assert.Equal("", dialogue.text);
		Assert.Equal(NpcState.Idle, npc.GetNpcState());
		Assert.False(Screen.showCursor);
		Assert.True(game.Get<FPSController>("PlayerBody").enabled);
	}

	[Fact]
	public void PickingUpTheWeaponFliesItToThePlayerAndNotesIt()
	{
		Game game = new Game();
		game.Run(0.5f);
		GameObject weapon = Engine.objects.Single(o => o.name.EndsWith("(Clone)"));
		Vector3 place = weapon.transform.position;
		// The player stands 2 units from the weapon along z, on the side nearer z = 0.
		game.Stand(place + new Vector3(0, 0, place.z > 0 ? -2 : 2));
		House.Look(game.house, place);
		game.Press(KeyCode.E);
		game.Press(KeyCode.E);
		game.Run(1);
		Assert.DoesNotContain(weapon, Engine.objects);
		Assert.Equal(1, game.Count("sound: PlayerCamera plays found"));
		Assert.DoesNotContain("Error", game.Output);
		Assert.Contains("You found the murder weapon!", game.Output);
		// The found message is still fading one second later, so its alpha is strictly between 0
		// and 1.
		Assert.InRange(game.Get<GUIText>("WeaponFound").color.a, 0.01f, 0.99f);
		Assert.EndsWith("\nMurder weapon: " + weapon.GetComponent<Weapon>().weaponName, game.Get<GUIText>("Notebook").text);
	}

	[Fact]
	public void NotebookOpensOnJAndClosesOnJOrEscape()
	{
		Game game = new Game();
		game.Run(0.1f);
		GUIText notebook = game.Get<GUIText>("Notebook");
		Assert.False(notebook.enabled);
		game.Press(KeyCode.J);
		Assert.True(notebook.enabled);
		Assert.True(Screen.showCursor);
		game.Press(KeyCode.J);
		Assert.False(notebook.enabled);
		Assert.False(Screen.showCursor);
		game.Press(KeyCode.J);
		// Escape closes a notebook that J opened.
		game.Press(KeyCode.Escape);
		Assert.False(notebook.enabled);
	}

	[Fact]
	public void GramophoneStartsAndStopsOnE()
	{
		Game game = new Game();
		game.Run(0.1f);
		House.Look(game.house, game.house["Gramophone"].transform.position);
		game.Press(KeyCode.E);
		Assert.True(game.Get<AudioSource>("Gramophone").isPlaying);
		game.Press(KeyCode.E);
		Assert.False(game.Get<AudioSource>("Gramophone").isPlaying);
	}

	[Fact]
	public void ALoneNpcInSightChasesAndOnlyTheMurdererKills()
	{
		// Every NPC is parked out of sight at (-10, 1.5, -2) with zero speed, so only the NPC
		// moved next can see the player.
		Game game = new Game();
		game.Run(0.1f);
		foreach (Npc each in Npcs())
		{
			each.walkSpeed = 0;
			each.transform.position = new Vector3(-10, 1.5f, -2);
		}
		Npc murderer = Npcs().Single(npc => npc.isMurderer);
		Npc[] innocents = Npcs().Where(npc => !npc.isMurderer).ToArray();
		game.Stand(new Vector3(0, 0, -3));
		Engine.Step(0.02f);
		Assert.All(Npcs(), npc => Assert.Equal(NpcState.Idle, npc.GetNpcState()));

		// A lone innocent in view starts a chase, and after two seconds it has stopped between 1.1
		// and 1.2 units from the camera without killing.
		innocents[0].transform.position = new Vector3(0, 1.5f, 0);
		Engine.Step(0.02f);
		Assert.Equal(NpcState.ChasingPlayer, innocents[0].GetNpcState());
		game.Run(2);
		Assert.InRange(LevelDistance(innocents[0].transform.position, game.house["PlayerCamera"].transform.position), 1.1f, 1.2f);
		Assert.Equal(0, game.Count("animation: PlayerCamera"));

		// NPCs don't block the line of sight.
		innocents[1].transform.position = new Vector3(0, 1.5f, 3);
		Engine.Step(0.02f);
		Assert.All(Npcs(), npc => Assert.Equal(NpcState.Idle, npc.GetNpcState()));

		innocents[0].transform.position = innocents[1].transform.position = new Vector3(-10, 1.5f, -2);
		// Now the murderer is the lone NPC in view, and exactly one death animation follows.
		murderer.transform.position = new Vector3(0, 1.5f, 3);
		game.Run(2);
		Assert.Equal(1, game.Count("animation: PlayerCamera"));
	}

	[Fact]
	public void DyingShowsTheDeathOnceAndTheEndingAfterTheDelay()
	{
		Game game = new Game();
		game.Run(0.1f);
		game.Press(KeyCode.J);
		// Dying closes an open notebook, hides the prompt, shows the cursor and flashes red at
		// full alpha.
		Player.instance.Die();
		Assert.False(game.Get<GUIText>("Notebook").enabled);
		Assert.False(game.house["PressE"].activeSelf);
		Assert.True(Screen.showCursor);
		Assert.Equal(1, game.Get<GUITexture>("RedFlash").color.a);
		game.Run(1.5f);
		// The flash has faded by 1.5 s, but the ending is not shown yet.
		Assert.Equal(0, game.Get<GUITexture>("RedFlash").color.a);
		Assert.False(game.house["DeathEnding"].activeSelf);
		// A second Die call adds no second death animation, while the ending appears by 0.6 s
		// later.
		Player.instance.Die();
		game.Run(0.6f);
		Assert.True(game.house["DeathEnding"].activeSelf);
		Assert.Equal(1, game.Count("animation: PlayerCamera"));
	}

	[Fact]
	public void OpeningHoldsThePlayerThenStartsTheRain()
	{
		// The house's opening restriction time is kept here; other tests set it to 0.
		Game game = new Game(openingRestriction: true);
		House.Look(game.house, game.house["Gramophone"].transform.position);
		game.Run(1);
		// One second in, E on the gramophone does nothing, and both the controller and both
		// MouseLooks are still off.
		game.Press(KeyCode.E);
		Assert.False(game.Get<AudioSource>("Gramophone").isPlaying);
		Assert.False(game.Get<FPSController>("PlayerBody").enabled);
		Assert.All(new[] { "PlayerBody", "PlayerCamera" }, name => Assert.False(game.Get<MouseLook>(name).enabled));
		// About 3.1 s in, the restriction has ended, movement and looking are back, and the rain
		// has started.
		game.Run(2.1f);
		Assert.True(game.Get<FPSController>("PlayerBody").enabled);
		Assert.True(game.Get<MouseLook>("PlayerBody").enabled);
		Assert.Contains("sound: Rain plays rain", game.Output);
	}

	[Fact]
	public void WalkingMovesAlongTheFacingOnlyOnTheGroundAndWhileTheControllerIsOn()
	{
		Game game = new Game();
		game.Run(0.5f);
		Transform body = game.house["PlayerBody"].transform;
		Rigidbody rigidbody = body.GetComponent<Rigidbody>();
		// Yaw -90 makes the facing point along -x, and maxVelocityChange 1 sets the x velocity
		// that two frames must reach.
		body.GetComponent<RigidbodyFPSWalker>().maxVelocityChange = 1;
		body.rotation = Quaternion.Euler(0, -90, 0);
		Vector3 start = body.position;
		Engine.axes["Vertical"] = 1;
		game.Run(0.04f);
		Assert.Equal(-1, rigidbody.velocity.x, 3);
		game.Run(0.5f);
		// The body moves along -x only, and z stays fixed.
		Assert.InRange(start.x - body.position.x, 1.5f, 2);
		Assert.Equal(start.z, body.position.z, 3);

		// Lifted to height 4, the body is off the ground: with its velocity zeroed it makes no x
		// progress, although Vertical is still held at 1.
		body.position = new Vector3(body.position.x, 4, body.position.z);
		Engine.Step(0.02f);
		rigidbody.velocity = Vector3.zero;
		start = body.position;
		game.Run(0.2f);
		Assert.Equal(start.x, body.position.x, 3);

		game.Stand(new Vector3(0, 0, -4));
		game.Run(0.2f);
		// Back on the ground but with the controller off, the held axis moves the body no more.
		game.Get<FPSController>("PlayerBody").enabled = false;
		game.Run(0.2f);
		start = body.position;
		game.Run(0.5f);
		Assert.Equal(start.x, body.position.x, 3);
	}

	[Fact]
	public void IdleNpcsGoFromWaypointToWaypoint()
	{
		Game game = new Game();
		Npc anna = game.Get<Npc>("Anna");
		// High speed and a short wait let Anna visit several waypoints within 100 frames.
		anna.walkSpeed = 100;
		anna.waitTime = 0.2f;
		game.Run(0.04f);
		WaypointCollection collection = WaypointCollection.instance;
		Assert.Equal(6, collection.waypoints.Count);
		HashSet<Waypoint> held = new HashSet<Waypoint>();
		for (int i = 0; i < 100; i++)
		{
			Engine.Step(0.02f);
			List<Waypoint> holding = collection.waypoints.Where(w => w.npc == anna).ToList();
			// She holds at most one waypoint at a time, and while Waiting she stands on the one
			// she holds.
			Assert.True(holding.Count <= 1);
			held.UnionWith(holding);
			if (anna.GetNpcState() == NpcState.Waiting) Assert.True(LevelDistance(holding[0].transform.position, anna.transform.position) < 0.01f);
		}
		Assert.True(held.Count > 1);

		GameObject extra = new GameObject("Extra") { tag = "Waypoint" };
		extra.AddComponent<Waypoint>();
		// The new tagged waypoint counts only after a recollect is requested.
		collection.recollectWaypoints = true;
		Engine.Step(0.02f);
		Assert.Equal(7, collection.waypoints.Count);
	}

	[Fact]
	public void NoWaypointsLogsAnError()
	{
		Game game = new Game();
		// Five of the six waypoints are disabled, and the single one left is still enough for no
		// error.
		for (int i = 1; i < 6; i++) game.house["Waypoint" + i].SetActive(false);
		game.Run(0.04f);
		Assert.DoesNotContain("Error", game.Output);
		// Disabling the last one and recollecting gives the error.
		game.house["Waypoint0"].SetActive(false);
		WaypointCollection.instance.recollectWaypoints = true;
		game.Run(0.04f);
		Assert.Contains("Error: Too few waypoints available", game.Output);
	}

	[Fact]
	public void EnteringTheBodysTriggerScreamsOnce()
	{
		Game game = new Game();
		game.Run(0.1f);
		Vector3 body = game.house["Body"].transform.position;
		game.Stand(body);
		game.Run(0.1f);
		// Stepping away and back into the trigger must not scream again.
		game.Stand(new Vector3(body.x, 0, -4.5f));
		game.Run(0.1f);
		game.Stand(body);
		game.Run(0.1f);
		Assert.Equal(1, game.Count("sound: Body plays scream"));
	}

	[Fact]
	public void AmbienceRepeatsAfterRandomDelays()
	{
		Game game = new Game();
		RandomOffsetAudioLoop loop = game.Get<RandomOffsetAudioLoop>("Thunder");
		loop.minOffset = 1;
		loop.maxOffset = 2;
		game.Run(10);
		// With delays of 1 to 2 s, 10 s gives between 5 and 10 plays.
		Assert.InRange(game.Count("sound: Thunder plays thunder"), 5, 10);
	}

	[Fact]
	public void ClickingTheButtonHidesItsTarget()
	{
		Game game = new Game();
		Engine.Step(0.02f);
		game.house["IntroButton"].SendMessage("OnButtonClicked");
		Assert.False(game.house["Intro"].activeSelf);
	}

	[Fact]
	public void EditorDrawsWaypointsByHolderAndSpawnPointsYellow()
	{
		Game game = new Game(playing: false);
		Engine.Step(0.02f);
		// A free waypoint draws as a blue cube, a spawn point as Unity's yellow, and a waypoint
		// held by an NPC as green.
		Assert.Contains("gizmo: RGBA(0.000, 0.000, 1.000, 1.000) cube at (-12.0, 0.0, -3.0)", game.Output);
		Assert.Contains("gizmo: RGBA(1.000, 0.920, 0.016, 1.000) cube at (-13.0,", game.Output);
		game.Get<Waypoint>("Waypoint0").npc = game.Get<Npc>("Anna");
		Engine.Step(0.02f);
		Assert.Contains("gizmo: RGBA(0.000, 1.000, 0.000, 1.000) cube at (-12.0, 0.0, -3.0)", game.Output);
	}

	[Fact]
	public void UtilityDropsTheHeightAndSnapsTheYaw()
	{
		Near(new Vector3(1, 0, 3), Utility.ConvertTo2DVector(new Vector3(1, 2, 3)));
		// (1, 0, 0) has yaw 90, and the same 90-degree turn as in the next case brings it to
		// straight forward.
		Near(Vector3.forward, Utility.ConvertTo2DRotation(new Vector3(1, 0, 0)) * Vector3.forward);
		// Yaw 64 snaps to 60, then turns to -30.
		Near(new Vector3(-0.5f, 0, 0.866f), Utility.ConvertTo2DRotation(new Vector3(0.9f, 0, 0.44f)) * Vector3.forward);
		// The height 5 is dropped, and the result faces along -z.
		Near(new Vector3(0, 0, -1), Utility.ConvertTo2DRotationTurn90(new Vector3(0, 5, 1)) * Vector3.forward);
	}
}

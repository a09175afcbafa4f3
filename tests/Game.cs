using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

/// The example's house in a fresh scene of the stand-in, played frame by frame, with what the
/// stand-in prints recorded.
public class Game
{
	readonly StringWriter output = new StringWriter();

	public readonly Dictionary<string, GameObject> house;

	public Game(bool playing = true, bool openingRestriction = false)
	{
		Engine.Clear();
		Engine.playing = playing;
		UnityEngine.Random.seed = 1;
		Console.SetOut(output);
		house = House.Build();
		if (!openingRestriction) Get<Player>("PlayerCamera").initialMovementRestrictionTime = 0;
	}

	public string Output => output.ToString();

	public T Get<T>(string name) where T : Component => house[name].GetComponent<T>();

	public int Count(string printed) => Regex.Matches(Output, Regex.Escape(printed)).Count;

	public void Run(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds / 0.02f); i++) Engine.Step(0.02f);
	}

	public void Press(KeyCode key)
	{
		Engine.keys.Add(key);
		Engine.Step(0.02f);
	}

	/// Puts the player's body, standing, at the level place of position.
	public void Stand(Vector3 position)
	{
		house["PlayerBody"].transform.position = new Vector3(position.x, 1, position.z);
	}
}

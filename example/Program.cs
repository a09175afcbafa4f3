// The start: plays Unity's part for the house of House.cs, in frames of 0.02 s, with the player's
// commands read from standard input, one a line, until the input ends.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Each frame advances Time by 0.02 s, so "wait 1" runs 50 frames.
	/// </summary>
	const float FrameTime = 0.02f;

	public static void Main()
	{
		Dictionary<string, GameObject> house = House.Build();
		Transform body = house["PlayerBody"].transform;
		// One frame runs before any input, so Awake and Start run and the first screen is printed.
		Engine.Step(FrameTime);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			Console.WriteLine("> " + line);
			// A name starts with a letter, a number does not.
			if (words.Length > 1 && char.IsLetter(words[1][0]) && !house.ContainsKey(words[1]))
			{
				Console.WriteLine("no object named " + words[1]);
				continue;
			}
			// A second word that is a name, or not a number, gives 0.
			float number = words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float parsed) ? parsed : 0;
			// Read before the command runs: turn and look change the view only while the body's
			// MouseLook is enabled, yet they still advance a frame.
			bool mouse = body.GetComponent<MouseLook>().enabled;
			switch (words[0])
			{
				case "wait":
					Run(number);
					break;
				case "walk":
					// FPSController reads this axis in each frame of the walk; it is reset
					// afterwards so later frames get no forward input.
					Engine.axes["Vertical"] = 1;
					Run(number);
					Engine.axes["Vertical"] = 0;
					break;
				case "turn":
					if (mouse) body.rotation = Quaternion.Euler(0, number, 0) * body.rotation;
					Engine.Step(FrameTime);
					break;
				case "look":
					if (mouse) House.Look(house, house[words[1]].transform.position);
					Engine.Step(FrameTime);
					break;
				case "click":
					house[words[1]].SendMessage("OnButtonClicked");
					Engine.Step(FrameTime);
					break;
				case "tick":
					MonoBehaviour script = UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)).Cast<MonoBehaviour>()
						.FirstOrDefault(s => s.gameObject == house[words[1]] && s.GetType().GetField(words[2]) != null);
					if (script == null)
					{
						Console.WriteLine("no such field");
						break;
					}
					FieldInfo field = script.GetType().GetField(words[2]);
					field.SetValue(script, true);
					Engine.Step(FrameTime);
					// A toggle that acted unticks itself.
					Console.WriteLine(words[2] + " is " + field.GetValue(script) + " after a frame");
					break;
				default:
					// Engine.Step clears the keys at the end of the frame, so a key such as E or
					// Alpha1 reads as pressed for exactly one frame.
					if (Enum.TryParse(words[0], out KeyCode key)) Engine.keys.Add(key);
					else Console.WriteLine("unknown command");
					Engine.Step(FrameTime);
					break;
			}
		}
	}

	static void Run(float seconds)
	{
		// Math.Round rounds halves to even: 0.5 s gives 25 frames, 0.01 s gives 0, and a negative
		// time gives none.
		for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Engine.Step(FrameTime);
	}
}

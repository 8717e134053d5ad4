/*
 * Program turns lines of text into actions on a running scene. Main builds the scene named by the
 * first argument, then reads standard input until it ends or EngineLoop.quit is set, handing each
 * line to Command. Most commands change input state (a pressed button, a key, a touch) and then
 * call EngineLoop.Step, so the scene reacts before the next line is read. Touches stay in
 * Input.touches between commands, so drag and release build on the last touch.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: builds the game's scene (or one of the short examples) and takes typed commands on
/// standard input, one a line.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		// With no arguments FirstOrDefault gives null, which matches neither example name, so the
		// full game scene is built.
		Start(args.FirstOrDefault());
		string line;
		while (!EngineLoop.quit && (line = Console.ReadLine()) != null)
		{
			Command(line);
		}
		EngineLoop.Quit();
	}

	public static void Start(string example)
	{
		EngineLoop.Reset();
		if (example == "touch")
		{
			Examples.Touch();
		}
		else if (example == "alert")
		{
			Examples.Alert();
		}
		else
		{
			Scene.Build();
		}
		EngineLoop.Step();
	}

	public static void Command(string line)
	{
		// A split count of 2 keeps everything after the first space as one argument. "tap GO!" or
		// a caption with spaces stays whole, and "touch 100 200" gives arg "100 200", which Number
		// splits again.
		string[] words = line.Trim().Split(' ', 2);
		string arg = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
			case "wait":
				EngineLoop.Run(Number(arg, 0));
				break;
			case "tap":
				// Matching ignores case and accepts a button's object name or any Text under it.
				// When several interactable buttons match, the last one FindObjectsOfType returns
				// is pressed.
				Button button = UnityEngine.Object.FindObjectsOfType<Button>().LastOrDefault(b => b.interactable && Shows(b, arg));
				if (button == null)
				{
					Console.WriteLine("> no button " + arg);
				}
				else
				{
					button.Press();
					EngineLoop.Step();
				}
				break;
			case "key":
				// A key name that doesn't parse adds nothing, but the frame is still stepped.
				if (Enum.TryParse(arg, out KeyCode key))
				{
					Input.keysDown.Add(key);
				}
				EngineLoop.Step();
				break;
			case "touch":
				Finger(TouchPhase.Began, arg);
				break;
			case "drag":
				Finger(TouchPhase.Moved, arg);
				break;
			case "release":
				Finger(TouchPhase.Ended, arg);
				break;
			case "pause":
			case "resume":
				// pause sends true, resume sends false.
				EngineLoop.Send("OnApplicationPause", words[0] == "pause");
				EngineLoop.Step();
				break;
			case "look":
				// The walk starts only from root transforms, and Look descends into children
				// itself.
				foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
				{
					Look(t, 0);
				}
				break;
			case "quit":
				EngineLoop.Quit();
				break;
			case "":
				break;
			default:
				Console.WriteLine("> commands: wait S, tap NAME, key NAME, touch X Y, drag X Y, release, pause, resume, look, quit");
				break;
		}
	}

	static float Number(string s, int index)
	{
		string[] parts = s.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// A missing or unparsable part reads as 0, so "touch 5" touches (5, 0). The invariant
		// culture makes "1.5" parse the same on any system locale.
		return index < parts.Length && float.TryParse(parts[index], NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0f;
	}

	static bool Shows(Button b, string name)
	{
		return string.Equals(b.name, name, StringComparison.OrdinalIgnoreCase)
			|| b.GetComponentsInChildren<Text>().Any(t => string.Equals(t.text, name, StringComparison.OrdinalIgnoreCase));
	}

	// One finger: a touch begins, moves or ends for one frame, then rests where it is.
	static void Finger(TouchPhase phase, string arg)
	{
		// With no touch held, FirstOrDefault gives a default Touch at (0, 0), so the first touch's
		// deltaPosition equals its position.
		Touch previous = Input.touches.FirstOrDefault();
		// release ignores its argument and ends where the last touch stood.
		Vector2 position = phase == TouchPhase.Ended ? previous.position : new Vector2(Number(arg, 0), Number(arg, 1));
		Input.touches = new[] { new Touch { fingerId = 0, phase = phase, position = position, deltaPosition = position - previous.position } };
		EngineLoop.Step();
		// After the step the touch becomes Stationary at the same place, or is removed after
		// Ended. Later steps therefore see a held finger rather than a repeated Began or Moved.
		Input.touches = phase == TouchPhase.Ended ? new Touch[0] : new[] { new Touch { fingerId = 0, phase = TouchPhase.Stationary, position = position } };
	}

	// Prints each active Text and Button, indented as in the hierarchy.
	static void Look(Transform t, int depth)
	{
		if (!t.gameObject.activeInHierarchy)
		{
			return;
		}
		Button button = t.GetComponent<Button>();
		Text text = t.GetComponent<Text>();
		// Text directly under a button is already printed in that button's caption line, so it is
		// not printed again on its own line.
		bool insideButton = t.parent != null && t.parent.GetComponent<Button>() != null;
		if (button != null)
		{
			string caption = string.Join(" ", button.GetComponentsInChildren<Text>().Select(x => x.text.Replace("\n", " ")));
			Sprite sprite = t.GetComponent<Image>()?.sprite;
			// framed needs a direct child named Frame that is itself active, whatever its own
			// children are.
			bool framed = t.Cast<Transform>().Any(c => c.name == "Frame" && c.gameObject.activeSelf);
			Console.WriteLine(new string(' ', depth * 2) + "[" + t.name + "] " + caption + (sprite == null ? "" : " <" + sprite.name + ">")
				+ (button.interactable ? "" : " (disabled)") + (framed ? " (framed)" : ""));
			depth++;
		}
		else if (text != null && !insideButton)
		{
			Console.WriteLine(new string(' ', depth * 2) + text.text.Replace("\n", " "));
			depth++;
		}
		else if (t.GetComponent<GUIplansza>() != null)
		{
			Console.WriteLine(new string(' ', depth * 2) + t.name + ":");
			depth++;
		}
		foreach (Transform child in t)
		{
			Look(child, depth);
		}
	}
}

// The host's part: loads a scene and runs it frame by frame on commands read from standard input,
// printing the screen in text.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// Main takes an optional --seed and a scene name, registers the scenes and loads one, then
	/// turns each input line into calls on Host: wait runs plain frames, while click, tap and press
	/// each run one frame with the button down at a screen point. Tap finds that point from a named
	/// object and Press from a drawn button. Show prints Host.gui, the visible text meshes, and the
	/// plug-in's notifications and movie.
	/// </summary>
	public static class Program
	{
		const float Frame = 1f / 30f;

		public static void Main(string[] args)
		{
			string scene = "Splash";
			for (int i = 0; i < args.Length; i++)
			{
				// The seed is the next argument, which the loop then skips, so "--seed 7 Game"
				// seeds with 7 and loads Game.
				if (args[i] == "--seed")
					UnityEngine.Random.InitState(int.Parse(args[++i]));
				else
					scene = args[i];
			}
			Scenes.Register();
			Host.Load(scene);

			string line;
			while ((line = Console.ReadLine()) != null)
			{
				// The line splits into at most two parts, so "press Stage 1" keeps "Stage 1" whole
				// for Press.
				string[] words = line.Trim().Split(' ', 2);
				string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
				switch (words[0])
				{
				case "wait":
					Wait(Number(rest));
					break;
				case "click":
					string[] point = rest.Split(' ');
					Host.Step(Frame, new Vector3(Number(point[0]), Number(point[1]), 0));
					break;
				case "tap":
					Tap(rest);
					break;
				case "press":
					Press(rest);
					break;
				case "pause":
				case "resume":
					Host.Pause(words[0] == "pause");
					break;
				case "show":
					Show();
					break;
				case "":
					break;
				default:
					Console.WriteLine("unknown command: " + line);
					break;
				}
			}
		}

		/// <summary>Runs that much game time in frames of 1/30 s.</summary>
		public static void Wait(float seconds)
		{
			// Time is rounded to whole frames: 0.5 s is 15 frames, and 0.01 s rounds to 0, so no
			// frame runs.
			for (int frames = (int)Math.Round(seconds * 30); frames > 0; frames--)
				Host.Step(Frame);
		}

		static float Number(string text)
		{
			// Invariant culture, so "1.5" reads as one and a half whatever the machine's locale.
			return float.Parse(text, CultureInfo.InvariantCulture);
		}

		// Of the objects with that name, the one nearest the middle of the camera's view.
		public static void Tap(string name)
		{
			Vector3? best = null;
			foreach (GameObject go in Host.SceneObjects())
			{
				if (go.name != name)
					continue;
				Vector3 point = Camera.main.WorldToScreenPoint(go.transform.position);
				// Only points with z > 0, in front of the camera, count; on a tie the first object
				// found stays.
				if (point.z > 0 && (best == null || Centre(point) < Centre(best.Value)))
					best = point;
			}
			if (best == null)
				Console.WriteLine("nothing named " + name + " in view");
			else
				Host.Step(Frame, new Vector3(best.Value.x, best.Value.y, 0));
		}

		static float Centre(Vector3 point)
		{
			// This sums the horizontal and vertical distance to the screen's middle: on an 800 by
			// 600 screen, (500, 250) scores 100 + 50 = 150.
			return Math.Abs(point.x - Screen.width / 2f) + Math.Abs(point.y - Screen.height / 2f);
		}

		public static void Press(string text)
		{
			foreach (GuiItem item in Host.gui)
			{
				if (item.kind == "button" && item.text == text)
				{
					// GUI rects count y from the top while the click counts from the bottom: a
					// 40-high button at y 20 on a 600-high screen is clicked at y 560. The first
					// matching button wins.
					Host.Step(Frame, new Vector3(item.rect.x + item.rect.width / 2, Screen.height - (item.rect.y + item.rect.height / 2), 0));
					return;
				}
			}
			Console.WriteLine("no button " + text + " on the screen");
		}

		static void Show()
		{
			Console.WriteLine("== " + Host.scene + ": camera at " + (Camera.main == null ? "none" : Camera.main.transform.position.ToString()));
			foreach (GuiItem item in Host.gui)
				Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} ({1:F0}, {2:F0}, {3:F0}, {4:F0}) {5}", item.kind, item.rect.x, item.rect.y, item.rect.width, item.rect.height, item.text));
			foreach (GameObject go in Host.SceneObjects())
			{
				TextMesh text = go.GetComponent<TextMesh>();
				if (text != null && go.GetComponent<Renderer>().enabled)
					Console.WriteLine("text " + (go.transform.parent == null ? string.Empty : go.transform.parent.name + "/") + go.name + ": " + text.text);
			}
			foreach (KeyValuePair<int, EtceteraAndroid.Notification> n in EtceteraAndroid.pendingNotifications)
				Console.WriteLine("notification " + n.Key + " in " + n.Value.secondsFromNow + " s: " + n.Value.subtitle);
			if (EtceteraAndroid.movie != null)
				Console.WriteLine("movie " + EtceteraAndroid.movie);
		}
	}
}

// The start: does the engine's part. Loads the scene named on the command line (Game_Play and level 1
// when none), plays the timed input lines from standard input and prints the log.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main(string[] args)
	{
		Host.Output = Console.Out;
		Scenes.Start(args.Length > 0 ? args[0] : "Game_Play", args.Length > 1 ? int.Parse(args[1]) : 1);
		string line;
		while ((line = Console.In.ReadLine()) != null)
		{
			var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length < 2 || w[0].StartsWith("#")) continue;
			while (Host.Clock < Number(w[0])) Host.Step();
			if (w[1] == "quit") return;
			Play(w);
		}
		Host.Run(1);
	}

	static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	/// <summary>One input line: axis V, tilt V, jump, tap X Y (a world point), click NAME (a Button or Toggle).</summary>
	public static void Play(string[] w)
	{
		switch (w[1])
		{
			case "axis": Input.horizontal = Number(w[2]); break;
			case "tilt": Input.acceleration = new Vector3(Number(w[2]), 0, 0); break;
			case "jump": Input.jump = true; break;
			case "tap":
				var cam = Host.Objects.Select(g => g.GetComponent<Camera>()).First(c => c);
				Input.Tap(cam.WorldToScreenPoint(new Vector3(Number(w[2]), Number(w[3]))));
				break;
			case "click":
				var target = Host.Objects.FirstOrDefault(g => g.name == w[2] && g.activeInHierarchy);
				if (target == null) Host.Log("nothing to click: " + w[2]);
				else if (target.GetComponent<Toggle>() is Toggle t) t.isOn = !t.isOn;
				else target.GetComponent<Button>().onClick.Invoke();
				break;
		}
	}
}

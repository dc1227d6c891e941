using System;
using System.Linq;
using QuickPool;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game through the example's scenes and plays it as a player would.</summary>
static class Play
{
	public static void Start(string scene, int level = 1) => Scenes.Start(scene, level);

	/// <summary>Game_Play on a level, through its tutorial when it has one, until the countdown says Go.</summary>
	public static void Level(int level)
	{
		Start("Game_Play", level);
		Until(() => Named("Tutorial") is GameObject t && t.activeInHierarchy || !StartGame_countdown.Game_Pause, 5);
		if (StartGame_countdown.Game_Pause) Click("Tutorial");
		Until(() => !StartGame_countdown.Game_Pause, 6);
	}

	public static T Find<T>() where T : Component => Host.Objects.Select(g => g.GetComponent<T>()).FirstOrDefault(c => c);
	public static GameObject Named(string name) => Host.Objects.FirstOrDefault(g => g.name == name);
	public static System.Collections.Generic.IEnumerable<GameObject> Spawned(string prefab)
		=> Host.Objects.Where(g => g.name.StartsWith(prefab) && g.name.EndsWith("(Clone)"));
	public static bool Logged(string text) => Host.Lines.Any(l => l.EndsWith(text));
	public static void Click(string name) => Program.Play(new[] { "0", "click", name });

	public static void Until(Func<bool> done, float seconds)
	{
		for (int i = (int)(seconds * 60); i > 0 && !done(); i--) Host.Step();
		Assert.True(done(), "not within " + seconds + " s");
	}

	/// <summary>Moves the player with the axis until it stands under x; reversed controls flip the axis.</summary>
	public static void Steer(Func<float> x, float seconds = 3)
	{
		var p = Find<Player>().transform;
		float sign = 1, last = float.MaxValue;
		Until(() =>
		{
			float d = Math.Clamp(x(), -2.25f, 2.25f) - p.position.x;
			if (Math.Abs(d) > last + 1e-4f) sign = -sign;
			last = Math.Abs(d);
			Input.horizontal = sign * Math.Clamp(d * 2.5f, -1, 1);
			return last < 0.05f;
		}, seconds);
		Input.horizontal = 0;
	}

	/// <summary>Food of the Game_Play scene's kind put into the player's mouth, or the given one's.</summary>
	public static void Feed(int kind, Transform mouth = null)
	{
		var at = (mouth != null ? mouth : Find<Player>().transform).position + new Vector3(0, 0.5f);
		Find<Wave_Point>().food[kind].Spawn(at, Quaternion.identity);
		Host.Run(2 / 60f);
	}

	public static void FeedUntil(int kind, Func<bool> done)
	{
		for (int i = 0; i < 100 && !done(); i++) Feed(kind);
		Assert.True(done());
	}
}

/*
 * Drives the items in play: Clock and ConRev, moved onto the player, halve the time scale and
 * reverse steering for a while; level 9's hook lowers bait, set from the itemCheck asset, that a
 * jump can eat; two taps on level 12's bird drop a present that bursts into three foods; and a
 * ConRev spawner given a longer second row still spawns one.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class ItemTests
{
	[Fact]
	public void The_clock_slows_time_and_ConRev_reverses_the_controls_for_seven_seconds()
	{
		Level(6);
		Until(() => Spawned("Clock").Any() && Spawned("ConRev").Any(), 5);
		var player = Find<Player>().transform;
		foreach (var name in new[] { "Clock", "ConRev" })
		{
			// Half a unit above the player the item overlaps it, so within 0.1 s it is taken and
			// deactivated.
			Spawned(name).First().transform.position = player.position + new Vector3(0, 0.5f);
			Host.Run(0.1f);
			Assert.False(Spawned(name).First().activeSelf);
		}
		Assert.Equal(0.5f, Time.timeScale);
		float x = player.position.x;
		Input.horizontal = 1;
		Host.Run(0.2f);
		Assert.True(player.position.x < x);
		Input.horizontal = 0;
		// Fifteen seconds outlasts the seven-second effects, after which time runs at 1 and
		// pushing right moves right again.
		Host.Run(15);
		Assert.Equal(1, Time.timeScale);
		x = player.position.x;
		Input.horizontal = 1;
		Host.Run(0.2f);
		Assert.True(player.position.x > x);
	}

	[Fact]
	public void The_hook_lowers_its_bait_within_a_jumps_reach()
	{
		Level(9);
		var wp = Find<Wave_Point>();
		var row = Resources.Load<itemCheck>("itemCheck").Hook[0];
		Until(() => Spawned("Hook").Any(), 5);
		var rope = Spawned("Hook").First().GetComponent<Hook_Rope>();
		var bait = rope.food.GetComponent<Wave_Speed>();
		Assert.Equal(wp.food[row.F_name[0]].GetComponent<Wave_Speed>().f_id, bait.f_id);
		Assert.Equal(row.eat_chance[0], rope.chance);
		Until(() => rope.State == Hook_Rope.state.Fake_Check, 10);
		var player = Find<Player>();
		Steer(() => rope.food.position.x);
		int score = player.Total_score;
		Until(() =>
		{
			// Jumping whenever grounded reaches the lowered bait; its sprite being hidden is the
			// sign that it was eaten.
			Input.jump = player.ground;
			return !rope.food.GetComponent<SpriteRenderer>().enabled;
		}, 10);
		Assert.True(player.Total_score > score);
		Until(() => !rope.gameObject.activeSelf, 5);
	}

	[Fact]
	public void Two_taps_on_the_bird_drop_the_present_whose_bounce_opens_it()
	{
		Level(12);
		var bird = Find<Wave_Point>().bird;
		Until(() => bird.State != Bird_Controller.state.None && System.Math.Abs(bird.transform.position.x) < 2, 10);
		var cam = Find<Camera>();
		for (int hp = 1; hp >= 0; hp--)
		{
			Input.Tap(cam.WorldToScreenPoint(bird.transform.position));
			Host.Run(0.1f);
			Assert.Equal(hp, bird.Hp);
			Host.Run(1);
		}
		var box = Spawned("Present").Single();
		Steer(() => box.transform.position.x, 1);
		Until(() => !box.activeSelf, 5);
		Assert.Equal(3, Spawned("Food 5").Count(f => f.activeSelf));
		Assert.Equal(3, Spawned("Food 5").Count(f => f.GetComponent<Wave_Speed>().f_id == 99));
	}

	[Fact]
	public void A_ConRev_row_longer_than_row_0_gets_all_its_tries()
	{
		Start("Game_Play", 7);
		var spawner = Host.Objects.Select(g => g.GetComponent<Item_Spawn>()).First(s => s && s.State == Item_Spawn.state.ConRev);
		int t = (int)Find<Wave_Point>().Long_time;
		// Row 1 has four TimeCheck and devie entries to row 0's two; after the countdown and four
		// more seconds, exactly one ConRev must exist.
		spawner.item = new itemCheck
		{
			ConRev = new List<Clock_Chance>
			{
				new Clock_Chance { Count = 1, Speed = new[] { 3f }, TimeCheck = new[] { t - 1, 0 }, devie = new[] { 1, 1 } },
				new Clock_Chance { Count = 1, Speed = new[] { 3f }, TimeCheck = new[] { t - 1, t - 2, t - 3, 0 }, devie = new[] { 101, 101, 1, 1 } },
			}
		};
		spawner.count = 1;
		Until(() => !StartGame_countdown.Game_Pause, 6);
		Host.Run(4);
		Assert.Single(Spawned("ConRev"));
	}
}

/*
 * Plays boss level 25: the boss moves and scores by itself, a full player bar at least matching
 * the boss's wins and leads through Next to the About scene, and bad food never drives the boss
 * below zero.
 */
using UnityEngine;
using Xunit;
using static Play;

public class BossTests
{
	[Fact]
	public void The_boss_goes_after_good_food_and_a_fuller_bar_wins_three_stars_and_the_thanks_page()
	{
		Level(25);
		var wp = Find<Wave_Point>();
		var b = Find<Boss>();
		Assert.True(b.gameObject.activeSelf);
		float x = b.transform.position.x;
		Until(() => b.Score > 0, 30);
		Assert.NotEqual(x, b.transform.position.x);
		Until(() => Logged("sound Jump_audio"), 30);
		var player = Find<Player>();
		Until(() => wp.Long_time < 0.5f, 40);
		FeedUntil(4, () => player.food_fake.fillAmount >= 1);
		Assert.True(player.food_fake.fillAmount >= b.food_fake.fillAmount);
		Until(() => Logged("Win_text: Level 25 Complete"), 5);
		// 4 is one more than the three stars won, the same rule LevelTests checks on Lvl2.
		Assert.Equal(4, PlayerPrefs.GetInt("Lvl25"));
		Host.Run(2);
		Click("Next");
		Host.Step();
		Assert.True(Logged("scene About"));
	}

	[Fact]
	public void Bad_food_never_takes_the_boss_below_zero()
	{
		Level(25);
		var b = Find<Boss>();
		for (int i = 0; i < 10; i++)
		{
			b.Score = 1;
			Feed(0, b.transform);
			Assert.Equal(0, b.Score);
		}
	}
}

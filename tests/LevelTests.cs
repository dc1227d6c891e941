/*
 * Plays early levels: a wave drops its foods in order while the timer counts down, steering under
 * food eats it while meeting it side-on knocks it away, combos and stars follow what is eaten, and
 * how full the bar is at time out decides a win or a loss and what is saved.
 */
using System.Linq;
using QuickPool;
using UnityEngine;
using Xunit;
using static Play;

public class LevelTests
{
	[Fact]
	public void The_wave_drops_its_food_in_order_and_the_time_counts_down()
	{
		Level(2);
		var wp = Find<Wave_Point>();
		var wave = wp.fw.fw[1];
		// Level 2 uses wave 1, whose total time is the sum of its L_time gaps, compared to whole
		// units.
		Assert.Equal(wave.L_time.Sum(), wp.Long_time, 0);
		Host.Run(wave.L_time[0] + 0.5f);
		var food = Spawned("Food").Take(2).ToList();
		Assert.Equal(wave.f_Name.Take(2).Select(i => "Food " + i + "(Clone)"), food.Select(g => g.name));
		// The range allows 0.4 to 0.6 s of fall from y 7 at the wave's Speed: with Speed 5, y must
		// lie between 4 and 5.
		Assert.InRange(food[1].transform.position.y, 7 - wave.Speed[1] * 0.6f, 7 - wave.Speed[1] * 0.4f);
		Assert.Equal(wp.Long_time.ToString("F0"), wp.t_count.text);
	}

	[Fact]
	public void The_player_steers_under_falling_food_and_catches_it()
	{
		Level(2);
		var player = Find<Player>();
		Host.Run(0.1f);
		var food = Spawned("Food").First();
		Steer(() => food.transform.position.x);
		Until(() => !food.activeSelf, 5);
		Assert.Equal(1, player.Total_score);
		// One catch is one unit of a bar lc[1].Number long: with Number 20 the fill is 0.05,
		// checked to three decimals.
		Assert.Equal(1 / (float)player.wp.fw.lc[1].Number, player.food_fake.fillAmount, 3);
		Assert.True(Logged("sound G_food"));
	}

	[Fact]
	public void Food_that_meets_the_players_side_is_knocked_away_and_not_eaten()
	{
		Level(2);
		var player = Find<Player>();
		var food = Find<Wave_Point>().food[1].Spawn(player.transform.position + new Vector3(0.8f, 1.5f), Quaternion.identity);
		food.GetComponent<Wave_Speed>().Speed = 3;
		Host.Run(1);
		Assert.True(food.transform.position.x > player.transform.position.x + 1.5f);
		Assert.Equal(0, player.Total_score);
	}

	[Fact]
	public void Combos_grow_on_the_same_food_and_bad_food_breaks_them()
	{
		Start("Game_Play", 1);
		var player = Find<Player>();
		Feed(2);
		Feed(2);
		Feed(5);
		Assert.Equal(2, player.Combo_text.GetInteger("Combo"));
		Feed(2);
		Assert.Equal(3, player.Combo_text.GetInteger("Combo"));
		Assert.Equal("combo 1", player.Combo_UI.sprite.name);
		// The four good foods add up to 8, laid out as 1 + 2 + 2 + 3.
		Assert.Equal(1 + 2 + 2 + 3, player.Total_score);
		Feed(0);
		Assert.Equal(0, player.Combo_text.GetInteger("Combo"));
		Assert.False(player.Combo_UI.enabled);
		Assert.Equal(player.wp.fw.lc[0].Number - 1, player.Score);
		Feed(4);
		Assert.False(player.Combo_UI.enabled);
	}

	[Fact]
	public void Stars_unlock_as_the_bar_fills_and_relock_as_it_drains()
	{
		Start("Game_Play", 1);
		var player = Find<Player>();
		int target = player.wp.fw.lc[0].Number;
		FeedUntil(4, () => player.Score >= target);
		Assert.Equal(3, player.star_unlock);
		Assert.True(player.star3_anim.enabled);
		Host.Run(3);
		// Draining to 70% of the target, a Score of 14 or less for a target of 20, must leave one
		// star and blacken star two.
		FeedUntil(0, () => player.Score <= target * 0.7f);
		Host.Run(3);
		Assert.Equal(1, player.star_unlock);
		Assert.Equal(Color.black, player.star_2.color);
	}

	[Fact]
	public void Half_a_bar_wins_the_level_when_its_time_runs_out()
	{
		Level(2);
		var player = Find<Player>();
		FeedUntil(4, () => player.food_fake.fillAmount >= 1);
		Until(() => Logged("Win_text: Level 2 Complete"), 30);
		Assert.True(Logged("ad shown"));
		Assert.True(Logged("sound stops: music"));
		Assert.Equal(3, PlayerPrefs.GetInt("temp_Level_Num"));
		Assert.Equal(player.star_unlock + 1, PlayerPrefs.GetInt("Lvl2"));
		Host.Run(4);
		Assert.Equal(Vector3.one, player.G_Complete_UI.localScale);
		Assert.Equal(player.Total_score.ToString(), player.High_score.text);
	}

	[Fact]
	public void Less_than_half_a_bar_loses_and_saves_nothing()
	{
		Level(2);
		var player = Find<Player>();
		// Waiting for either outcome lets the assertions below report which one came.
		Until(() => Logged("Lose_text: Level 2 Fail") || Logged("Complete"), 30);
		Assert.True(player.food_fake.fillAmount < 0.5f);
		Assert.True(Logged("Lose_text: Level 2 Fail"));
		// GetInt gives 0 for a key never set, so this shows that no star record was written.
		Assert.Equal(0, PlayerPrefs.GetInt("Lvl2"));
		Host.Run(2);
		Assert.Equal(Vector3.one, player.G_Lose_UI.localScale);
	}

	[Fact]
	public void A_won_house_level_moves_the_house_on_instead_of_the_next_level_and_stars_only_go_up()
	{
		Level(5);
		// A stored best of 4 must still read 4 after the win, so a lower count does not replace
		// it.
		PlayerPrefs.SetInt("Lvl5", 4);
		var player = Find<Player>();
		FeedUntil(4, () => player.food_fake.fillAmount >= 1);
		Until(() => Logged("Win_text: Level 5 Complete"), 40);
		Assert.Equal(1, PlayerPrefs.GetInt("temp_House_Num"));
		Assert.Equal(0, PlayerPrefs.GetInt("temp_Level_Num"));
		Assert.Equal(4, PlayerPrefs.GetInt("Lvl5"));
	}
}

/*
 * These tests start scenes through the Play helpers, click named objects, advance the host by
 * seconds or single steps, and then check the countdown's static pause flag, Time.timeScale,
 * PlayerPrefs, spawned objects and log lines. Static flags, Time.timeScale and PlayerPrefs carry
 * over between tests, so each test starts its own scene first.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class MenuTests
{
	[Fact]
	public void The_countdown_waits_for_a_levels_tutorial_and_starts_at_once_without_one()
	{
		Start("Game_Play", 1);
		// Level 1 has a tutorial, so eight seconds later the game is still paused.
		Host.Run(8);
		Assert.True(StartGame_countdown.Game_Pause);
		Assert.True(Logged("anim 1idle on tutorial_sk"));
		Click("Tutorial");
		Host.Run(4.1f);
		Assert.False(StartGame_countdown.Game_Pause);
		Assert.True(Logged("cd_text: Go!!!"));

		Start("Game_Play", 2);
		// Level 2 has no tutorial, so the countdown starts at once and is past Go within 4.6
		// seconds.
		Host.Run(4.6f);
		Assert.False(StartGame_countdown.Game_Pause);
		Assert.False(Logged("anim 2idle on tutorial_sk"));
	}

	[Fact]
	public void Pause_stops_the_game_and_resume_counts_down_on_unscaled_time()
	{
		Level(2);
		var wp = Find<Wave_Point>();
		Click("Pause_btn");
		// Long_time is read after pausing, so an unchanged value shows the wave timer is frozen
		// while timeScale is 0.
		float left = wp.Long_time;
		Host.Run(2);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(left, wp.Long_time);
		Click("Resume");
		// At three seconds after Resume the game is still paused, and by 3.5 seconds it is
		// running. The countdown therefore advances even though timeScale is 0.
		Host.Run(3);
		Assert.True(StartGame_countdown.Game_Pause);
		Host.Run(0.5f);
		Assert.Equal(1, Time.timeScale);
		Assert.False(StartGame_countdown.Game_Pause);
		Assert.True(wp.Long_time < left);
	}

	[Fact]
	public void Restart_and_main_menu_leave_the_paused_level()
	{
		Level(2);
		Click("Pause_btn");
		Click("Restart");
		Host.Step();
		Assert.Equal(1, Time.timeScale);
		Assert.True(Logged("scene Game_Play"));
		Until(() => !StartGame_countdown.Game_Pause, 5);
		Click("Pause_btn");
		Click("Menu");
		Host.Run(3);
		Assert.NotNull(Find<Map_Cloud>());
		Assert.True(Find<Default_UI>().background_music.isPlaying);
		// Going back to the map must leave exactly one object tagged DF, not a second copy.
		Assert.True(Host.Objects.Count(g => g.tag == "DF") == 1);
	}

	[Fact]
	public void Sound_and_vibrate_toggles_are_stored_and_restored_silently_on_load()
	{
		Level(2);
		Click("Pause_btn");
		Click("Sound_btn");
		Click("Vibrate_btn");
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
		Assert.Equal(1, PlayerPrefs.GetInt("Vibrate"));
		Click("Vibrate_btn");
		Assert.True(Logged("vibrate"));
		// The third click turns Vibrate back on, which is the stored state the reload is expected
		// to restore.
		Click("Vibrate_btn");
		Click("Restart");
		// Pref log lines are counted before the load, so an equal count afterwards shows that
		// restoring the toggles wrote nothing.
		int writes = Host.Lines.Count(l => l.Contains("pref"));
		Host.Step();
		var countdown = Find<StartGame_countdown>();
		Assert.True(countdown.Sound_btn.isOn);
		Assert.True(countdown.Vibrate_btn.isOn);
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal(writes, Host.Lines.Count(l => l.Contains("pref")));
	}

	[Fact]
	public void The_story_page_shows_the_house_picture_and_opens_the_next_level_on_exit()
	{
		Start("Game_Play_story", 5);
		Assert.Equal("Story/5", Find<UnityEngine.UI.Image>().sprite.name);
		Click("Exit");
		Host.Step();
		// Leaving story 5 stores the next level, 6.
		Assert.Equal(6, PlayerPrefs.GetInt("temp_Level_Num"));
		Assert.NotNull(Find<Map_Cloud>());
	}

	[Fact]
	public void The_thanks_page_goes_back_to_the_main_menu_whose_logo_settles_on_still()
	{
		Start("About");
		Click("Menu");
		Host.Run(1.1f);
		Assert.True(Logged("scene MainMenu"));
		Assert.True(Logged("anim appear on Title_logo"));
		Assert.True(Logged("anim still on Title_logo"));
	}

	[Fact]
	public void Clouds_come_in_turn_and_drift_out_of_the_game()
	{
		Start("Game_Play", 1);
		var cloud = Find<Ingame_Cloud>().Cloud[0];
		Host.Run(5);
		Assert.True(cloud.gameObject.activeSelf);
		Assert.InRange(cloud.position.x, -4, -1.5f);
		Host.Run(16);
		Assert.False(cloud.gameObject.activeSelf);

		Start("Map");
		var map = Find<Map_Cloud>().Cloud[0];
		Host.Run(5);
		Assert.True(map.gameObject.activeSelf);
		Assert.Equal(-420, map.anchoredPosition.x);
	}
}

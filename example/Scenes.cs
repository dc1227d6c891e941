// The host's part that Unity's scene files do: each scene's objects, components, tags, layers,
// colliders and inspector fields, made in code and registered with the SceneManager.
using System;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each builder runs when SceneManager loads the scene of its key. The Game_Play objects are tied
/// together only through the fields set here, most through the one Wave_Point that Player, Boss and
/// every Item_Spawn hold.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Layer numbers that are also used as bit masks: 1 &lt;&lt; PlayerLayer is 256 for the hook
	/// rope, and 1 &lt;&lt; FoodLayer is 512 for the boss.
	/// </summary>
	public const int PlayerLayer = 8, FoodLayer = 9;

	/// <summary>A new start of the game: the persistent "DF" object, the level, then the scene.</summary>
	public static void Start(string scene, int level)
	{
		// Reset clears objects, prefs, tweens and the log, so it must come before DF is made and
		// before the level is stored below.
		Host.Reset();
		// A static flag that Reset leaves as it was. It is set here so that Wave_Point, Wave_Speed
		// and power_up, which all do nothing while it is true, hold still from the first frame.
		StartGame_countdown.Game_Pause = true;
		SceneManager.builders["Game_Play"] = Game_Play;
		// Clouds returns Transform[], but every object's transform is made as a RectTransform, so
		// this cast holds.
		SceneManager.builders["Map"] = () => Make("Map_Cloud").AddComponent<Map_Cloud>().Cloud = Clouds(Cloud_Move.state.Map_Cloud).Cast<RectTransform>().ToArray();
		SceneManager.builders["Game_Play_story"] = Game_Play_story;
		SceneManager.builders["About"] = () => Button("Menu", null, Make("Thank").AddComponent<Thank>().MainMenu);
		SceneManager.builders["MainMenu"] = () =>
		{
			var logo = Make("Title_logo");
			logo.AddComponent<SkeletonGraphic>().startingAnimation = "appear";
			logo.AddComponent<Title_logo>().sk_graphic = logo.GetComponent<SkeletonGraphic>();
		};
		// Inside Host.Build, the Awake of DF's components waits until all these fields are set.
		Host.Build(() =>
		{
			// Default_UI's Awake marks this object to be kept, so the music and the ad service
			// outlive each scene change.
			var df = Make("DF", "DF");
			var ui = df.AddComponent<Default_UI>();
			ui.my_admob = df.AddComponent<Admob>();
			ui.background_music = df.AddComponent<AudioSource>();
			ui.background_music.clip = new AudioClip { name = "music" };
			ui.background_music.loop = true;
			ui.background_music.Play();
		});
		// Wave_Point reads this as Level - 1, so level 1 picks wave 0 of foodWave.
		PlayerPrefs.SetInt("Current_Level", level);
		SceneManager.LoadScene(scene);
		// Host.Step runs a queued scene load first, so the scene is built by the time Start
		// returns.
		Host.Step();
	}

	static void Game_Play()
	{
		var fw = Resources.Load<foodWave>("foodWave");
		var check = Resources.Load<itemCheck>("itemCheck");
		// Program's tap command uses the first object with a Camera to turn a world point into a
		// screen point.
		var cam = Make("Main Camera");
		cam.transform.position = new Vector3(0, 0, -10);
		cam.AddComponent<Camera>();
		cam.AddComponent<OnTouch>();

		// Food in the order that f_Name counts: bad, good with combo ids 1 to 3, good, the present's.
		var food = new GameObject[6];
		for (int i = 0; i < food.Length; i++)
		{
			food[i] = Make("Food " + i, "food");
			food[i].layer = FoodLayer;
			food[i].AddComponent<SpriteRenderer>().sprite = new Sprite { name = "food " + i };
			Box<PolygonCollider2D>(food[i], 0.5f, 0.5f, true);
			var w = food[i].AddComponent<Wave_Speed>();
			w.plus_score = i > 0;
			// Worked: i 0 is bad food with f_id 0; i 1 to 3 are good with f_id 1 to 3; i 4 is good
			// with f_id 0; i 5 gets 99, the id that Wave_Point.Present_Box looks for.
			w.f_id = i == 5 ? 99 : i < 4 ? i : 0;
			food[i].AddComponent<End_Point>();
			// As a prefab it is left out of Objects and is never woken; Wave_Point spawns copies
			// of it through the pool.
			Host.Prefab(food[i]);
		}
		var items = new GameObject[2];
		for (int i = 0; i < items.Length; i++)
		{
			items[i] = Make(i == 0 ? "Clock" : "ConRev", "PowerUp");
			var circle = items[i].AddComponent<CircleCollider2D>();
			circle.radius = 0.3f;
			circle.isTrigger = true;
			// Item 0 gets state 0 and item 1 gets state 1, matching the kind index of
			// Wave_Point.Spawn_item.
			items[i].AddComponent<power_up>().State = (power_up.state)i;
			items[i].AddComponent<End_Point>();
			Host.Prefab(items[i]);
		}
		var hook = Make("Hook");
		var rope = hook.AddComponent<Hook_Rope>();
		rope.line_ren = hook.AddComponent<LineRenderer>();
		rope.Hook = Make("Hook end", parent: hook.transform).transform;
		// The bait sits two levels under the hook, so its parent is never null: Wave_Speed neither
		// moves it nor despawns it, and only hides it.
		var bait = Make("Bait", "food", rope.Hook);
		bait.layer = FoodLayer;
		bait.AddComponent<SpriteRenderer>();
		Box<PolygonCollider2D>(bait, 0.5f, 0.5f, true);
		// The bait is left with no plus_score or f_id; Wave_Point.Spawn_item copies both from the
		// food it imitates.
		bait.AddComponent<Wave_Speed>();
		rope.food = bait.transform;
		rope.mask = 1 << PlayerLayer;
		// Marking the hook marks its whole tree, and cloning then points rope.Hook and rope.food
		// at the copy's own children.
		Host.Prefab(hook);

		// The present: its explosion animation ends with the anim_Complete event. Z_rot stays 0 since
		// the box moves in its own turning space.
		var box = Make("Present", "Present");
		var present = box.AddComponent<Present_Box>();
		present.anim = box.AddComponent<Animator>();
		present.anim.enabled = false;
		present.anim.events.Add((0.5f, "anim_Complete"));
		present.col2d = Box<PolygonCollider2D>(box, 0.6f, 0.6f, true);
		present.A_source = box.AddComponent<AudioSource>();
		present.Z_rot = 0;
		// Fill only makes engine-typed fields that are still empty, so the fields set above are
		// kept.
		Fill(present);
		Host.Prefab(box);
		var birdGo = Make("Bird");
		birdGo.AddComponent<SkeletonAnimator>();
		birdGo.AddComponent<Animator>();
		birdGo.AddComponent<AudioSource>().clip = new AudioClip { name = "bird_hit" };
		var bird = birdGo.AddComponent<Bird_Controller>();
		bird.B_col2D = Box<BoxCollider2D>(birdGo, 0.8f, 0.6f, false);
		bird.Hp_UI = new[] { 1, 2 }.Select(i => Make("Bird hp " + i, parent: birdGo.transform).AddComponent<SpriteRenderer>()).ToArray();
		bird.Box = box;
		// The bird stays inactive until Wave_Point.Bird_spawn sets its path and speed and
		// activates it.
		birdGo.SetActive(false);

		var wp = Make("Pooling", "Pooling").AddComponent<Wave_Point>();
		wp.fw = fw;
		wp.food = food;
		wp.item = items;
		wp.hook = hook;
		wp.bird = bird;
		wp.t_count = Make("Time").AddComponent<Text>();
		// An alpha of 0 hides the time text at the start.
		wp.t_count.color = new Color(1, 1, 1, 0);
		// This is the first level in each item kind's list, in the order of Item_Spawn.state 0 to
		// 3; the countdown's tutorial_number reuses it.
		var first = new[] { check.Clock[0].Level, check.ConRev[0].Level, check.Hook[0].Level, check.Bird[0].Level };
		for (int i = 0; i < first.Length; i++)
		{
			var s = Make((Item_Spawn.state)i + " spawn").AddComponent<Item_Spawn>();
			s.Wp = wp;
			s.item = check;
			s.State = (Item_Spawn.state)i;
			s.Level_number = first[i];
			// The spawner is disabled before it is woken, so it gets no OnEnable and no Update
			// until something enables it.
			s.enabled = false;
		}

		var eat = new[] { Host.Prefab(Make("Eat effect 1")), Host.Prefab(Make("Eat effect 2")) };
		// The boss stands at the player's height of -5.4.
		var bossGo = Make("Boss", x: 1.5f, y: -5.4f);
		bossGo.AddComponent<Rigidbody2D>();
		Box<BoxCollider2D>(bossGo, 0.8f, 0.6f, false, 0.5f);
		var boss = bossGo.AddComponent<Boss>();
		boss.Boss_sk = bossGo.AddComponent<SkeletonAnimation>();
		boss.wp = wp;
		boss.mask = 1 << FoodLayer;
		boss.food_eat_eff = eat;
		Fill(boss);
		boss.food_current.fillAmount = boss.food_fake.fillAmount = 0;
		bossGo.SetActive(false);
		// A 5-wide trigger at y 5 lies below Wave_Point's spawn height of 7, whose x stays within
		// ±2.25, so falling food crosses it and good food gives the boss its x.
		var aiCheck = Make("Boss_AI_Check", y: 5);
		Box<BoxCollider2D>(aiCheck, 5, 0.5f, true);
		aiCheck.AddComponent<Boss_AI_Check>().boss = boss;
		aiCheck.SetActive(false);

		// The player: its own collider is the mouth; Player_hit knocks aside food that meets its body,
		// Present_hit bounces the present off its head.
		var p = Make("Player", "Player", y: -5.4f);
		p.layer = PlayerLayer;
		var sk = p.AddComponent<SkeletonAnimation>();
		sk.startingAnimation = "normal";
		sk.startingLoop = true;
		p.AddComponent<Rigidbody2D>();
		Box<BoxCollider2D>(p, 0.8f, 0.6f, false, 0.5f);
		var player = p.AddComponent<Player>();
		// Player_hit's box is 1.4 wide against the body's 0.8.
		Box<BoxCollider2D>(Make("Player_hit", parent: p.transform), 1.4f, 0.4f, false, 0.3f).gameObject.AddComponent<Player_hit>();
		Box<BoxCollider2D>(Make("Present_hit", parent: p.transform), 0.8f, 0.4f, false, 1.1f).gameObject.AddComponent<Present_hit>().player = player;
		player.wp = wp;
		player.boss = boss;
		player.lvl_manger = Resources.Load<levelmanager>("levelmanager");
		// There are three values, one for each combo id 1 to 3 given to food 1 to 3.
		player.Combo_point = new[] { 1, 2, 3 };
		player.Combo_Sprite = Sprites("combo", 3);
		player.star_image = Sprites("stars", 4);
		player.end_game_talk = new[] { new AudioClip { name = "talk PC" }, new AudioClip { name = "talk SE" } };
		player.food_eat_eff = eat;
		player.Star_anim = Host.Prefab(Make("Star effect"));
		player.win_star_pos = new[] { new Vector4(-2, -1, 1, 3), new Vector4(1, 2, 1, 3) };
		// The lines after this reach fields this builder never sets, such as food_current and
		// complete_sk, so they rely on Fill having made them first.
		Fill(player);
		player.food_current.fillAmount = player.food_fake.fillAmount = 0;
		player.Combo_UI.enabled = false;
		player.Combo_text.gameObject.AddComponent<MeshRenderer>().enabled = false;
		foreach (var (star, anim) in new[] { (player.star_1, player.star1_anim), (player.star_2, player.star2_anim), (player.star_3, player.star3_anim) })
		{
			star.color = Color.black;
			star.gameObject.AddComponent<AudioSource>().clip = new AudioClip { name = "star" };
			anim.enabled = false;
		}
		// startingAnimation plays when the object is enabled, so appear starts when the object is
		// later shown.
		player.complete_sk.startingAnimation = "appear";
		player.complete_sk.gameObject.SetActive(false);
		player.Background.AddComponent<Image>();
		player.Background.SetActive(false);

		var cd = Make("Countdown");
		cd.AddComponent<Animator>().events.AddRange(new[] { (0f, "Tutorial_Check"), (1.5f, "Complete") });
		var c = cd.AddComponent<StartGame_countdown>();
		c.t_count = wp.t_count;
		// The first entry is 1, followed by the four first levels in the order of the spawners.
		c.tutorial_number = new[] { 1, first[0], first[1], first[2], first[3] };
		c.Boss = bossGo;
		c.Boss_AI_Check = aiCheck;
		c.player_f_bar = player.food_current;
		c.boss_f_bar = boss.food_current;
		Fill(c);
		// The listener drops the toggle's new value and just calls the handler. Each toggle moves
		// under Pause_UI and keeps its world position.
		foreach (var (t, click) in new[] { (c.Sound_btn, (UnityAction)c.Sound_click), (c.Vibrate_btn, c.Vibrate_click) })
		{
			t.gameObject.AddComponent<AudioSource>();
			t.onValueChanged.AddListener(on => click());
			t.transform.parent = c.Pause_UI;
		}
		c.Pause_btn.gameObject.AddComponent<Button>().onClick.AddListener(c.Pause_Game);
		Button("Resume", c.Pause_UI, c.Resume_click);
		Button("Restart", c.Pause_UI, c.Restart_click);
		Button("Menu", c.Pause_UI, () => c.MainMenu_click(false));
		Button("Retry", player.G_Lose_UI, c.Restart_click);
		Button("Back", player.G_Lose_UI, () => c.MainMenu_click(false));
		Button("Next", player.G_Complete_UI, () => c.MainMenu_click(true));
		Button("Tutorial", c.Tutorial_group, c.Tutorial_Click);
		// Each panel starts both hidden and at scale zero.
		foreach (var panel in new[] { c.Pause_UI, player.G_Complete_UI, player.G_Lose_UI })
		{
			panel.localScale = Vector3.zero;
			panel.gameObject.SetActive(false);
		}
		c.Tutorial_group.gameObject.SetActive(false);

		Make("Ingame_Cloud").AddComponent<Ingame_Cloud>().Cloud = Clouds(Cloud_Move.state.InGame_Cloud);
	}

	static void Game_Play_story()
	{
		var houses = Resources.Load<levelmanager>("levelmanager").H_Number;
		var story = Make("Story").AddComponent<Story>();
		story.story_show = Make("Picture").AddComponent<Image>();
		// After a house level's story the map opens the level after it.
		story.H_Numer = Enumerable.Range(0, 26).Select(l => houses.Contains(l) ? l + 1 : 0).ToArray();
		Button("Exit", null, story.Exit_Page);
	}

	/// <summary>
	/// The parent is set before localPosition, so x and y are relative to the parent; a null parent
	/// leaves the object at the root.
	/// </summary>
	static GameObject Make(string name, string tag = "Untagged", Transform parent = null, float x = 0, float y = 0)
	{
		var g = new GameObject(name) { tag = tag };
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y);
		return g;
	}

	/// <summary>
	/// The box is width by height, and up moves the collider's centre upward by that amount.
	/// </summary>
	static T Box<T>(GameObject g, float width, float height, bool trigger, float up = 0) where T : BoxCollider2D
	{
		var b = g.AddComponent<T>();
		b.size = new Vector2(width, height);
		b.offset = new Vector2(0, up);
		b.isTrigger = trigger;
		return b;
	}

	static void Button(string name, Transform parent, UnityAction click)
		=> Make(name, parent: parent).AddComponent<Button>().onClick.AddListener(click);

	static Sprite[] Sprites(string name, int count)
		=> Enumerable.Range(0, count).Select(i => new Sprite { name = name + " " + i }).ToArray();

	/// <summary>
	/// Makes three inactive clouds, all with the same Cloud_Move state.
	/// </summary>
	static Transform[] Clouds(Cloud_Move.state state) => new[] { 1, 2, 3 }.Select(i =>
	{
		var cloud = Make("Cloud " + i);
		cloud.AddComponent<Cloud_Move>().State = state;
		cloud.SetActive(false);
		return cloud.transform;
	}).ToArray();

	/// <summary>As a scene designer would: each engine-typed field left empty gets a new object of its name.</summary>
	static T Fill<T>(T script) where T : Component
	{
		// GetFields() with no flags gives only public fields, and T is the type the call names, so
		// Fill(player) sees Player's public fields.
		foreach (var f in typeof(T).GetFields())
		{
			Type t = f.FieldType;
			// Skips fields that are already set, types from an assembly other than GameObject's,
			// and types not derived from UnityEngine.Object.
			if (f.GetValue(script) != null || t.Assembly != typeof(GameObject).Assembly || !typeof(UnityEngine.Object).IsAssignableFrom(t)) continue;
			// A GameObject field gets a new object, a Transform field gets that object's
			// transform, and any other component field gets a new object carrying it. Anything
			// else gets a parameterless instance, and each is named after its field.
			var o = t == typeof(GameObject) ? new GameObject(f.Name)
				: typeof(Transform).IsAssignableFrom(t) ? new GameObject(f.Name).transform
				: typeof(Component).IsAssignableFrom(t) ? new GameObject(f.Name).AddComponent(t)
				: (UnityEngine.Object)Activator.CreateInstance(t);
			o.name = f.Name;
			f.SetValue(script, o);
		}
		return script;
	}
}

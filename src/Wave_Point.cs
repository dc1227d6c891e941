using UnityEngine;
using UnityEngine.UI;
using QuickPool;

//關卡波數 食物 道具 魚勾 鳥 生成
public class Wave_Point : MonoBehaviour 
{
	/// <summary>
	/// Drops the level's food wave, spawns the items that Item_Spawn asks for, and counts the level's
	/// time down to its end.
	/// </summary>
	public foodWave fw;
	public int Level;
	public float Long_time;
	public Text t_count;
	public GameObject[] food,item;
	public GameObject hook;
	public Bird_Controller bird;
	private bool start,end;
	private int id;
	private float wait_time;
	void Awake()
	{
		// Level 25, the last wave, is the boss level.
		Level = PlayerPrefs.GetInt("Current_Level")-1;
		foreach(float t in fw.fw[Level].L_time)Long_time += t;
	}
	void StartGame()
	{
		start = true;
	}
	void Update()
	{
		if(!start || end || StartGame_countdown.Game_Pause)return;
		// Food i falls at Speed[i]; food i+1 comes L_time[i] seconds later.
		if(wait_time>0)wait_time-=Time.deltaTime;
		else if(id<fw.fw[Level].f_Name.Length)
		{
			Spawn_food(food[fw.fw[Level].f_Name[id]],fw.fw[Level].Speed[id]);
			wait_time = fw.fw[Level].L_time[id];
			id++;
		}
		Long_time -= Time.deltaTime;
		if(Long_time<=0)
		{
			Long_time = 0;
			end = true;
			GameObject.FindGameObjectWithTag("Player").SendMessage("Game_Complete");
		}
		t_count.text = Long_time.ToString("F0");
	}
	Vector2 Top()
	{
		return new Vector2(Random.Range(-2.25f,2.25f),7);
	}
	void Spawn_food(GameObject prefab,float speed)
	{
		prefab.Spawn(Top(),Quaternion.identity).GetComponent<Wave_Speed>().Speed = speed;
	}
	/// <summary>
	/// Power-up kind 0 is the clock, 1 ConRev.
	/// </summary>
	public void Spawn_item(float speed,int kind)
	{
		item[kind].Spawn(Top(),Quaternion.identity).GetComponent<power_up>().Speed = speed;
	}
	/// <summary>
	/// A hook in its sway range whose bait is food f_name; hung at 4.9 so that the bait, plunged
	/// down_limited (9) lower, is just above the player and within a jump's reach.
	/// </summary>
	public void Spawn_item(int f_name,int chance)
	{
		Hook_Rope rope = hook.Spawn(new Vector2(Random.Range(-1.9f,2.45f),4.9f),Quaternion.identity).GetComponent<Hook_Rope>();
		rope.chance = chance;
		Wave_Speed bait = rope.food.GetComponent<Wave_Speed>(),from = food[f_name].GetComponent<Wave_Speed>();
		bait.plus_score = from.plus_score;
		bait.f_id = from.f_id;
		rope.food.GetComponent<SpriteRenderer>().sprite = food[f_name].GetComponent<SpriteRenderer>().sprite;
	}
	public void Bird_spawn(int way,float speed)
	{
		bird.way_point = way;
		bird.speed = speed;
		bird.gameObject.SetActive(true);
	}
	void Present_Box()
	{
		// The present holds a few pieces of the food whose f_id is 99.
		foreach(GameObject f in food)
		{
			if(f.GetComponent<Wave_Speed>().f_id==99)
				for(int i=0;i<3;i++)Spawn_food(f,3);
		}
	}
}

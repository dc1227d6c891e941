/*
 * Moves a cloud at half a unit per second and hides it past a limit: anchored x 420 on the map, or
 * world x 4 in game.
 */
using UnityEngine;

// 在Map與Game場景 做雲位置刷新
public class Cloud_Move : MonoBehaviour 
{
	public enum state {Map_Cloud,InGame_Cloud}public state State;
	void Update()
	{
		switch(State)
		{
		case state.Map_Cloud:
			transform.Translate(new Vector2(0,Time.deltaTime/2));
			if(GetComponent<RectTransform>().anchoredPosition.x>420)	gameObject.SetActive(false);
			break;
		case state.InGame_Cloud:
			transform.Translate(new Vector2(Time.deltaTime/2,0));
			if(transform.position.x>4)	gameObject.SetActive(false);
			break;
		}
	}
}

/*
 * Every few seconds this activates the next cloud in the array, in round-robin order, and places
 * it at x -420 and a random height from 75 to 2499.
 */
using UnityEngine;
using UnityEngine.UI;

public class Map_Cloud : MonoBehaviour
{
    public RectTransform[] Cloud;
    private float cloud_time;
    private int Cloud_id;

    void Awake()
    {
        cloud_time = Random.Range(2, 5);
    }
    // Update is called once per frame
    void LateUpdate()
    {
        if (cloud_time > 0)
        {
            cloud_time -= Time.deltaTime;
        }
        else
        {
            //random gen   
            Cloud[Cloud_id].gameObject.SetActive(true);
            Cloud[Cloud_id].anchoredPosition = new Vector2(-420, Random.Range(75, 2500));
            // Integer Random.Range excludes its max, so the gaps between clouds are 5 to 19 whole
            // seconds.
            cloud_time = Random.Range(5, 20);
            if(Cloud_id < Cloud.Length - 1)
            {
                Cloud_id += 1;
            }
            else
            {
                Cloud_id = 0;
            }

        }
    }
}

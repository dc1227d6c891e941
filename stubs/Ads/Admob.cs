// Stand-in for the mobile ad service: no ad is fetched or shown; showing one is only logged.
using UnityEngine;

public class Admob : MonoBehaviour
{
	public void Ad_Show() => Host.Log("ad shown");
}

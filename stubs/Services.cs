// Stand-ins for the Google Play Games achievement service and the analytics service, plain: each logs and keeps what it gets.
using System.Collections.Generic;
using UnityEngine;

public class PlayGamesManager : MonoBehaviour
{
	public static PlayGamesManager Instance;
	public List<string> reported = new List<string>();

	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void ReportProgress(string id)
	{
		reported.Add(id);
		Debug.Log("Achievement reported: " + id);
	}
}

public class MAnalytics : MonoBehaviour
{
	public static MAnalytics Instance;
	public List<string> events = new List<string>();

	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void LogEvent(string category, string action, string label)
	{
		events.Add(category + "/" + action + "/" + label);
		Debug.Log("Analytics: " + category + " " + action + " " + label);
	}
}

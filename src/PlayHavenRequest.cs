using UnityEngine;

/// <summary>
/// Exposes Request as a message target for the PlayHaven content requester on the same object.
/// </summary>
public class PlayHavenRequest : MonoBehaviour 
{
	PlayHaven.PlayHavenContentRequester contentRequester;
	// Use this for initialization
	void Start () 
	{
		contentRequester = GetComponent<PlayHaven.PlayHavenContentRequester>();
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	/// <summary>
	/// Private but reachable through SendMessage; contentRequester is null before Start runs.
	/// </summary>
	void Request()
	{
		Debug.Log("Request good");
		contentRequester.Request();
	}
}

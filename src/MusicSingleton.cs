using UnityEngine;

public class MusicSingleton : MonoBehaviour {
	
	// singleton instance
	private static MusicSingleton instance = null;	
	/// <summary>
	/// Nothing in this class assigns instance, so it stays null here.
	/// </summary>
	public static MusicSingleton Instance
	{
		get{ return instance;}
	}
	
	// Use this for initialization
	void Awake () 
	{
	}
	
	// Configure music when start, get main menu music status at the beginning
	void Start ()
	{
		// Plays this object's audio at full volume only if the music flag is on; throws if
		// MusicManager is missing.
		if(GameObject.Find("MusicManager").GetComponent<MusicBehaviour>().music)
		{	
			audio.Play();
			audio.volume = 1;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
}

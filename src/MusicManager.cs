using UnityEngine;
using System.Collections.Generic;
public class MusicManager : MonoBehaviour 
{
	/// <summary>
	/// Filled by other code; it starts empty on every Awake.
	/// </summary>
	public List<AudioSource> sfx;			// List of music object
	
	// Use this for initialization
	void Awake () 
	{
		sfx = new List<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	void mute()
	{
	}
	
}

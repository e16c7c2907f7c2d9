/*
 * Plays the intro MovieTexture full screen with a one-shot sound and draws a skip button at the
 * top-left of the centred 4:3 area. Pressing skip, or the coroutine finishing after the movie's
 * duration, loads Menu_tiers.
 */
using UnityEngine;
using System.Collections;

public class Intro_PC : MonoBehaviour {
	public GUISkin introSkin;
	private MovieTexture introMovie;
 	public AudioClip sound;
	private float buttonSize;
 	private float originX;
 	private Texture skipTex;
	private Rect movieTextRect = new Rect(0, 0, Screen.width, Screen.height); 
	
	// Size of the working area for the game
	private float GameWidth = Screen.height * 4 / 3;
	private float GameHeight = Screen.height;
  	
	public float soundVolume = 2.0f;
	
	// Use this for initialization
	void Start () 
	{
		buttonSize = GameHeight/9.0f;		
		// Left edge of the centred 4:3 area, for example (1920 − 1440) / 2 = 240.
		originX =  (int)((Screen.width - GameWidth) / 2);
		introMovie = (MovieTexture)Resources.Load("IntroMovie/Intro");
		skipTex = (Texture) Resources.Load ("Buttons/next");

		StartCoroutine (EndIntro(introMovie.duration));
		introMovie.Play ();
		PlaySound();
	}
	
	void OnGUI(){
		GUI.skin = introSkin;
		GUI.DrawTexture(movieTextRect, introMovie); 
			if(GUI.Button(new Rect(originX, 0, buttonSize, buttonSize), skipTex)){
			Application.LoadLevel("Menu_tiers");
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	void PlaySound(){
        if (sound)
            AudioSource.PlayClipAtPoint(sound, Camera.main.transform.position, soundVolume);
    }

	IEnumerator EndIntro (float waitTime) {
		yield return new WaitForSeconds(waitTime);
		Application.LoadLevel("Menu_tiers");
	}
}

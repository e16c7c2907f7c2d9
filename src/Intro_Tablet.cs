/*
 * Plays the intro as a flip-book of 34 storyboard images with a one-shot sound and a skip button
 * at the top-left of the centred 4:3 area. Update advances a timer and IntroMovie chooses the
 * image for each time segment. Skip or a fixed 36 s coroutine loads Menu_tiers.
 */
using UnityEngine;
using System.Collections;

public class Intro_Tablet : MonoBehaviour {
	public GUISkin introSkin;
	public AudioClip sound;
	private Texture2D[] images = new Texture2D[34];
	private Texture2D introMovie;
	private Rect movieTextRect = new Rect((Screen.width-Screen.height* 4f / 3f)/2f, 0, Screen.height* 4f / 3f, Screen.height); 
	private float buttonSize;
	private float originX;
	private Texture skipTex;
	private bool startMovie;
	private float timer;
	private float offset;
	
	// Size of the working area for the game
	private float GameWidth = Screen.height * 4 / 3;
	private float GameHeight = Screen.height;
  	
	public float soundVolume = 2.0f;
	
	// Use this for initialization
	void Start () 
	{
		startMovie = true;
		timer = 0;
		buttonSize = GameHeight/9.0f;		
		originX =  (int)((Screen.width - GameWidth) / 2);
		skipTex = (Texture) Resources.Load ("Buttons/next");

		for (int i = 0; i < 34; i++) {
			images[i] = (Texture2D) Resources.Load ("IntroMovie/Intro_Storyboard/Intro_"+(i+1));
		}

		StartCoroutine (EndIntro(36f));
		PlaySound();
	}
	
	void Update () 
	{
		IntroMovie();
	}
	
	void OnGUI(){
		GUI.skin = introSkin;
		GUI.DrawTexture(movieTextRect, introMovie); 
			if(GUI.Button(new Rect(originX, 0, buttonSize, buttonSize), skipTex)){
			Application.LoadLevel("Menu_tiers");
		}
	}

	/// <summary>
	/// Chooses one of length images that split time seconds, starting at timePass. For example,
	/// timer 15.0 with (12, 7, 7, 14): offset 1, index 1, so images[13].
	/// </summary>
	void PlayMovie(int start, int length, float time, float timePass){
		offset = time/length;
		int _imgIndex = (int)((timer-timePass)/offset);
		introMovie = images[start + _imgIndex];
	}
	
	void IntroMovie(){
		if (startMovie) {
			timer += Time.deltaTime;
		}
		
	// The eight segments cover images 0–33 up to 34 s; (31, 3, 3, 31) ends on images[33]. At exact
	// boundaries, and from 34 s until the 36 s scene load, the last chosen image stays on screen.
	if (timer < 3f) {
		PlayMovie (0, 1, 3f, 0f);
	}
	
	if (timer > 3f && timer < 6f) {
		PlayMovie (1, 3, 3f, 3f);
	}
	
	if (timer > 6f && timer < 10f) {
		PlayMovie (4, 5, 4f, 6f);
	}

	if (timer > 10f && timer < 14f) {
		PlayMovie (9, 3, 4f, 10f);
	}
	
	if (timer > 14f && timer < 21f) {
		PlayMovie (12, 7, 7f, 14f);
	}
	
	if (timer > 21f && timer < 25f) {
		PlayMovie (19, 5, 4f, 21f);
	}
	
	if (timer > 25f && timer < 31f) {
		PlayMovie (24, 7, 6f, 25f);
	}
	
	if (timer > 31f && timer < 34f) {
		PlayMovie (31, 3, 3f, 31f);
	}
	}
	
	IEnumerator EndIntro (float waitTime) {
		yield return new WaitForSeconds(waitTime);
		Application.LoadLevel("Menu_tiers");
	}

	void PlaySound(){
        if (sound)
            AudioSource.PlayClipAtPoint(sound, Camera.main.transform.position, soundVolume);
    }
}

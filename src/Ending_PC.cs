/*
 * Pauses any background music, plays the ending MovieTexture in a centred 4:3 area over a black
 * texture, and plays a one-shot sound. A coroutine hides the movie after its full duration, and
 * only then does OnGUI show a back button to the main menu.
 */
using UnityEngine;
using System.Collections;

public class Ending_PC : MonoBehaviour {
	public GUISkin endingSkin;
	public AudioClip sound;
	private MovieTexture endingMovie;
	/// <summary>
	/// Centred 4:3 area, for example at 1920x1080: width 1440 and x offset 240.
	/// </summary>
	private Rect movieTextRect = new Rect((int)((Screen.width-Screen.height* 4f / 3f)/2f), 0, Screen.height* 4f / 3f, Screen.height); 
	
	// Calculate button sizes based on screen size
	private float buttonSize = Screen.height/12;

	// Back
	private Rect _backRect;
	private Texture backTex;
	public float soundVolume = 2.0f;
	private bool hideMovie = false;
	private Texture2D black = null;
	private GameObject bgMusic;
		
	void Awake() {
		bgMusic = GameObject.Find("BackgroundMusic");
		if (bgMusic != null)
		{
			bgMusic.audio.Pause();
		}

		endingMovie = (MovieTexture)Resources.Load("Ending/Ending");
		// The back button is a square 1.1 times buttonSize at the bottom-left corner of the 4:3
		// area.
		_backRect = new Rect((int)((Screen.width-Screen.height* 4f / 3f)/2f), Screen.height - (buttonSize*1.1f), (buttonSize*1.1f), (buttonSize*1.1f));
		backTex = (Texture2D) Resources.Load("Buttons/back");
		black = (Texture2D) Resources.Load("Ending/black");

		endingMovie.Play ();
		StartCoroutine (HideMovie(endingMovie.duration));
		
		PlaySound();
	}
	
	void OnGUI () {
		GUI.skin = endingSkin;
		
		if (hideMovie) {
			BackButton();
		}
		
		if (!hideMovie) {
		
			GUI.DrawTexture(movieTextRect, black);
			GUI.DrawTexture(movieTextRect, endingMovie);
		}
	}
	
	void BackButton(){
			if(GUI.Button(_backRect, backTex)) {
			Application.LoadLevel("Menu_main");
		}
	}
	
	IEnumerator HideMovie(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		hideMovie = true;
		endingMovie.Stop ();
	}
	
	void PlaySound(){
        if (sound)
            AudioSource.PlayClipAtPoint(sound, Camera.main.transform.position, soundVolume);
    }
}

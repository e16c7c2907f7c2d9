/*
 * Plays the ending as a flip-book of 22 storyboard images rather than a movie, with background
 * music paused and a one-shot sound played. Each Update advances a timer and EndingMovie chooses
 * the image for the current time segment, which OnGUI draws in a centred 4:3 area. After a fixed
 * 17 seconds the coroutine hides the images and OnGUI shows a back button to the main menu.
 */
using UnityEngine;
using System.Collections;

public class Ending_Tablet : MonoBehaviour {
	public GUISkin endingSkin;
	public AudioClip sound;
	private Texture2D[] images = new Texture2D[22];
	private Texture2D endingMovie;
	private Rect movieTextRect = new Rect((Screen.width-Screen.height* 4f / 3f)/2f, 0, Screen.height* 4f / 3f, Screen.height); 
	private bool startMovie;
	private float timer;
	private float offset;
	
	// Calculate button sizes based on screen size
	private float buttonSize = Screen.height/12;

	// Back
	private Rect _backRect;
	private Texture backTex;
	public float soundVolume = 2.0f;
	private bool hideMovie = false;
	private GameObject bgMusic;
		
	void Start() {
		bgMusic = GameObject.Find("BackgroundMusic");
		if (bgMusic != null)
		{
			bgMusic.audio.Pause();
		}

		startMovie = true;
		timer = 0;
		_backRect = new Rect((int)((Screen.width-Screen.height* 4f / 3f)/2f), Screen.height - (buttonSize*1.1f), (buttonSize*1.1f), (buttonSize*1.1f));
		backTex = (Texture2D) Resources.Load("Buttons/back");

		for (int i = 0; i < 22; i++) {
			images[i] = (Texture2D) Resources.Load ("Ending/Ending_Storyboard/Ending_"+(i+1));
		}

		StartCoroutine (HideMovie(17f));
		
		PlaySound();
	}
	
	// Update is called once per frame
	void Update () {
		EndingMovie();
	}

	void OnGUI () {
		GUI.skin = endingSkin;
		
		if (hideMovie) {
			BackButton();
		}
		
		if (!hideMovie) {
			GUI.DrawTexture(movieTextRect, endingMovie);
		}
	}

	void BackButton(){
			if(GUI.Button(_backRect, backTex)) {
			Application.LoadLevel("Menu_main");
		}
	}

	/// <summary>
	/// Maps the timer to one of length images that split time seconds, starting at timePass. For
	/// example, timer 4.0 with (2, 5, 3, 3.2): offset 0.6, index (0.8/0.6) = 1, so images[3].
	/// </summary>
	void PlayMovie(int start, int length, float time, float timePass){
		offset = time/length;
		int _imgIndex = (int)((timer-timePass)/offset);
		endingMovie = images[start + _imgIndex];
	}
	
	void EndingMovie(){
		if (startMovie) {
			timer += Time.deltaTime;
		}
		
	// The six segments cover images 0–21 up to 15.2 s. At an exact boundary such as 3.2 no branch
	// matches and the previous image stays. After 15.2 s the last image remains until the 17 s
	// hide.
	if (timer < 3.2f) {
		PlayMovie (0, 2, 3.2f, 0f);
	}
	
	if (timer > 3.2f && timer < 6.2f) {
		PlayMovie (2, 5, 3f, 3.2f);
	}
	
	if (timer > 6.2f && timer < 8.2f) {
		PlayMovie (7, 2, 2f, 6.2f);
	}

	if (timer > 8.2f && timer < 10.2f) {
		PlayMovie (9, 4, 2f, 8.2f);
	}
	
	if (timer > 10.2f && timer < 12.2f) {
		PlayMovie (13, 4, 2f, 10.2f);
	}
	
	if (timer > 12.2f && timer < 15.2f) {
		PlayMovie (17, 5, 3f, 12.2f);
	}
	}
	
	IEnumerator HideMovie(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		hideMovie = true;
	}
	
	void PlaySound(){
        if (sound)
            AudioSource.PlayClipAtPoint(sound, Camera.main.transform.position, soundVolume);
    }
}

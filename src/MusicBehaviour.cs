using UnityEngine;
/// <summary>
/// Holds the sound and music flags and switches between the menu music on this object's audio and
/// the level music on an added source.
/// </summary>
public class MusicBehaviour : MonoBehaviour 
{
	public bool sound;			// Boolean value to control sound effect mute
	public bool music;			// Boolean value to control music mute
		
	private AudioClip[] levelBackgroundMusic;		// Background music array
	public AudioSource source;						// Audio source of the music object
	private int prevLevel;			// record previous level when music through pause
	private int levelStatus;		// current level status to play specific piece of music
	
	// Use this for initialization
	private void Awake()
	{
	}
	
	private void Start() 
	{
		sound = true;
		music = true;
		
		levelBackgroundMusic = new AudioClip[4];		// Music array contains 3 tiers
		levelBackgroundMusic[0] = (AudioClip)Resources.Load("Sounds/mus_background01");
		levelBackgroundMusic[1] = (AudioClip)Resources.Load("Sounds/mus_background02");
		levelBackgroundMusic[2] = (AudioClip)Resources.Load("Sounds/mus_background03");
		levelBackgroundMusic[3] = (AudioClip)Resources.Load("Sounds/mus_background04");
		source = gameObject.AddComponent<AudioSource>();
		
		// The menu music plays first; an unset levelStatus is 0, the menu.
		prevLevel = 1;			// It is the main menu in the beginning
		Play();
	}
	
	// Play the music based on current level status
	public void Play() 
	{		
		// Music will not play when current level is instruction page
		if(levelStatus != 1) 
		{
			if(music) 
			{
				// It  is the menu, play the menu music
				if(levelStatus == 0 && !audio.isPlaying) {				// 0 indicates main menu
					audio.Play();
					source.Pause();
				}
				// Play level music when change current level status
				else if (levelStatus != 0 && prevLevel != levelStatus) {
					prevLevel = levelStatus;								
					audio.Pause();
					source.Play();
				}
			}
		}
		else
		{
			audio.Pause();
			source.Pause();	// level 1 is instruction page
		}
	}
	
	public void Pause()
	{
		if(levelStatus == 0) {
		audio.Pause();
		}
		else {
			source.Pause();
			// Clearing prevLevel lets the next Play call restart the level music.
			prevLevel = 0;
		}
	}
	
	// Callback: Play the background music for different level
	// c is Level 2 is Tutorial, Level 3 is Tier 1, Level 4 is Tier 2, Level 5 is Tier 3
	public void changeInLevel(object c, System.EventArgs args) 
	{
		if(prevLevel != 0) {									// ensure that it is not the first level start
			prevLevel = levelStatus;							// record previous level
		}
		// c must be a boxed int or the cast throws.
		levelStatus = (int) c;									// get current level
		// It is tutorial, menu or instruction level, play tier 1 music
		if(levelStatus < 3) {									
			Play();
		}
		// It is tier 1, 2 or 3, play corresponding music
		else {
			// Statuses 3, 4 and 5 map to tiers 1, 2 and 3, i.e. clips 0 to 2; the fourth clip is
			// only reached with status 6.
			setTier(levelStatus - 2);
		}
	}
	
	// Set the background music based on tier
	public void setTier(int tierNumber) 
	{
		// Only sets the clip; it starts playing on a later Play call.
		source.clip = levelBackgroundMusic[tierNumber - 1];
		source.loop = true;
	}
}

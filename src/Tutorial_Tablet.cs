using UnityEngine;

/// <summary>
/// Drives a first-run tutorial as a step machine in Update, showing looping image frames and a
/// voice clip in a GUI window that shrinks once each clip has played through.
/// </summary>
public class Tutorial_Tablet : MonoBehaviour {

	// The tutorial visual window
	private Rect windowRect = new Rect(Screen.height * 4f / 3f / 11f + (Screen.width - Screen.height * 4f / 3f) / 2,
	                                   Screen.height / 40f,
	                                   Screen.height * 4f / 3f / 1.15f,
	                                   Screen.height / 1.2f);

	/// <summary>
	/// Counts seconds since the current movie started; once it passes frame count times 0.101 the
	/// window starts to minimise.
	/// </summary>
	private float playOnceTimer = 0f;				// timer

	/// <summary>
	/// Inset 20 px from the window edge and 55 px smaller than it, matching the rectangle MaxWindow
	/// rebuilds.
	/// </summary>
	private Rect movieTextRect = new Rect(20, 20, Screen.height * 4f / 3f / 1.15f - 55, Screen.height / 1.2f - 55);	// The display size of the video or the images in the tutorial
	private Texture2D backgroundColor;				// The background color image
	private Texture2D[] movie;						// the images (or video frames) used for each step in the tutorial
	private float imageTimer = 0.0f;				// a timer used for playing a video
	private bool startTimer = true;					// flag to decide whether to start the timer
	private bool windowSwitch = true;				// flag to show or hide the window
	private GUIStyle tutSyle = new GUIStyle();		// GUI style of the tutorial window
	
	/// <summary>
	/// These four fields mirror windowRect and are what MinWindow and MaxWindow step each GUI call,
	/// so they must start equal to it.
	/// </summary>
	private float width = Screen.height * 4f / 3f / 1.15f;						// window width
	private float height = Screen.height / 1.2f;								// window height
	private float left = Screen.height * 4f / 3f / 11f + (Screen.width - Screen.height * 4f / 3f) / 2;		// window left
	private float top = Screen.height / 40f;									// window top
	/// <summary>
	/// Transition length in seconds; time/0.01 gives 20 increments, so each GUI call moves one
	/// twentieth of the full size.
	/// </summary>
	private float time = 0.2f;													// trasition time

	
	// Images prepared for each step
	private Texture2D[] images1 = new Texture2D[46];
	private Texture2D[] images2 = new Texture2D[6];
	private Texture2D[] images3 = new Texture2D[88];
	private Texture2D[] images4 = new Texture2D[47];

	private float movieSpeed = 5; 				// the speed at which the images change frames
	/// <summary>
	/// Runs 1 to 9; steps 6 to 8 can loop back to 6 while the goal is incomplete, and 9 does
	/// nothing.
	/// </summary>
	private int step = 1;						// the step flag of the tutorial
	
	// sound
	private AudioSource source;					// Audio source for the script to play audio clips
	private AudioClip[] sounds = new AudioClip[4];		// Audio clips associated with each step in the tutorial
	public float soundVolume = 2;				// volume of the audio source
	public bool enableSound = true;				// The audio source can be muted


	
	// Use this for initialization
	private void Start () 
	{
		// Needs a child named CheckPointList holding that component, or steps 3 and 4 have nothing
		// to query.
		checkPointList = transform.FindChild("CheckPointList").GetComponent<CheckPointList>();
		
		// step 1 images and audio
		for(int i=0;i<46;i++)
		{
			// join the string for each image file and read it as a Texture2D
			if(i+1 < 10)
				images1[i] = (Texture2D)Resources.Load("TutorialAssets/tut01_drag/tut01_drag0"+(i+1).ToString());
			else
				images1[i] = (Texture2D)Resources.Load("TutorialAssets/tut01_drag/tut01_drag"+(i+1).ToString());
			
			// some output for the editor
			print("hooola "+images1[i]);
		}
		
		// step 2 images and audio
		for(int i=0;i<6;i++)
		{
			if(i+1 < 10)
				images2[i] = (Texture2D)Resources.Load("TutorialAssets/tut02_chkpt/tut02_chkpt0"+(i+1).ToString());
			else
				images2[i] = (Texture2D)Resources.Load("TutorialAssets/tut02_chkpt/tut02_chkpt"+(i+1).ToString());
		}
		
		// step 3 images and audio
		for(int i=0;i<88;i++)
		{
			if(i+1 < 10)
				images3[i] = (Texture2D)Resources.Load("TutorialAssets/tut03_ufo/tut03_ufo0"+(i+1).ToString());
			else
				images3[i] = (Texture2D)Resources.Load("TutorialAssets/tut03_ufo/tut03_ufo"+(i+1).ToString());
		}
		
		// step 4 images and audio
		for(int i=0;i<47;i++)
		{
			if(i+1 < 10)
				images4[i] = (Texture2D)Resources.Load("TutorialAssets/tut04_rotate/tut04_rotate0"+(i+1).ToString());
			else
				images4[i] = (Texture2D)Resources.Load("TutorialAssets/tut04_rotate/tut04_rotate"+(i+1).ToString());
		}
		
		// load audio files
		sounds[0] = (AudioClip)Resources.Load("Sounds/vo_tut01_drag_tablet");
		sounds[1] = (AudioClip)Resources.Load("Sounds/vo_tut02_chkpt");
		sounds[2] = (AudioClip)Resources.Load("Sounds/vo_tut03_ufo_tablet");
		sounds[3] = (AudioClip)Resources.Load("Sounds/vo_tut04_rotate_tablet");

		
		backgroundColor = (Texture2D)Resources.Load("TutorialAssets/tutorial_Window");
		tutSyle.normal.background = backgroundColor;

		// Cached once here, so blocks created later are never checked in step 2.
		blocks = GameObject.FindGameObjectsWithTag("Blocks");
		
		ufo = GameObject.Find("UFO");

		
		AddSound();
	}

	
	private CheckPointList checkPointList;				// the list of goals an object can reach
	private GameObject[] blocks;						// the blocks in the game
	private GameObject ufo;								// the ufo
	private Vector3 oldPos;								// the old position of a block before moving
	
	// the timer
	private bool wait = false;							// the wait flag
	private float waitTime = 0;							// the wait time
	private float countTime = 0;						// the current time counted
	private bool start = false;							// the start flag
	

	// Update is called once per frame
	private void Update () 
	{
		if(startTimer == true)
		   playOnceTimer += Time.deltaTime;

		UpdateMouseClickInWindow();			// see if a user has clicked the window and respond

		TheTutorial();						// the mananger method of the tutorial
		
		if(start == true)
			StartCountingTime();			// counting time for a wait
	}
	


	// Draw GUI elements to window
	private void OnGUI () 
	{
		GUI.Window (1, windowRect, WindowFunc, string.Empty, tutSyle);
		
		// check to see if a movie is complete and should start resizing the window
		if(movie != null && playOnceTimer > movie.Length * 0.101f && startTimer == true)
		{
			startTimer = false;
			windowSwitch = false;	// resize window before it plays video
		}

		// methods for changing the size of the tmeporary tutorial window
		if(windowSwitch == true)
			MaxWindow();
		else
			MinWindow();
	}
	



	// reset the movie playing timer and flag
	private void ResetTimer()
	{
		startTimer = false;
	}

	// the tutorial state machine
	private void TheTutorial()
	{
		// wait for a certain amount of time
		if(wait == true)
			return;
		
		// STEP 1
		if(step == 1)
		{
			// play video and audio
			PlayNextVideo(images1);
			PlaySound(sounds[0]);
			
			step = 2;
		}
		
		// STEP 2
		if(step == 2)
		{
			// look for any blocks that have been shifted
			for(int i = 0; i < blocks.Length; i++)
			{
				// if new block has been shifted enough, then go to the next step in the tutorial and reset the tutorial sequence
				if(blocks[i].tag == "Tower")
				{
					step = 3;
					// step is set before the wait so that, after the pause, the machine resumes at
					// step 3 rather than re-testing step 2.
					WaitAndDo(2);	// do nothing for 2 seconds
					if(wait == true)
						return;
					
					break;
				}		
			}
		}
		
		// STEP 3
		if(step == 3)
		{
			// The count is refreshed before reading reachAllCheckPoints; if all points are already
			// reached the checkpoint video is skipped.
			checkPointList.CountReachingPoints();

			if(checkPointList.reachAllCheckPoints == false)
			{
				// play video and audio
				PlayNextVideo(images2);
				PlaySound(sounds[1]);
				
				step = 4;
				
			}
			else
				step = 4;
		}
		
		// STEP 4
		if(step == 4)
		{
			checkPointList.CountReachingPoints();

			if(checkPointList.reachAllCheckPoints == true)
			{
				step = 5;
				WaitAndDo(2);	// do nothing for 2 seconds
				if(wait == true)
					return;
			}
		}
		
		// STEP 5
		if(step == 5)
		{
			// play video and audio
			PlayNextVideo(images3);
			PlaySound(sounds[2]);
			
			step = 6;
			WaitAndDo(2);	// do nothing for 2 seconds
			if(wait == true)
				return;
			
		}
		
		// STEP6
		if(step == 6)
		{
			// Three Find calls every frame; throws if Goal or GoalTrigger is missing from the
			// scene.
			if( GameObject.Find("Goal").GetComponent<Goal>().GetGoalStatus() == GoalStatus.NONE
			    && GameObject.Find("GoalTrigger").GetComponent<GoalTrigger>().charged == false
			    && GameObject.Find("GoalTrigger").GetComponent<GoalTrigger>().touch == true)
			{
				step = 7;
				WaitAndDo(1);	// do nothing for 1 seconds
				if(wait == true)
					return;
			}
		}
		
		// STEP7
		if(step == 7)
		{
			// Euler z lies in 0 to 360, so this means the UFO is tilted more than 45 degrees
			// either way.
			if(ufo.transform.rotation.eulerAngles.z > 45 && ufo.transform.rotation.eulerAngles.z < 315)
			{
				// play video and audio
				PlayNextVideo(images4);
				PlaySound(sounds[3]);
				
				step = 8;
				WaitAndDo(10);	// the video last too long and is not causal
				if(wait == true)
					return;
			}
			else
			{
				step = 8;
				WaitAndDo(5);	// do nothing for 5 seconds
				if(wait == true)
					return;
			}			
		}
		
		// STEP8 
		if(step == 8)
		{
			// Going back to 6 is blocked once the rotate video has played, so the loop through 6
			// to 8 can show it at most once.
			if(GameObject.Find("Goal").GetComponent<Goal>().GetGoalStatus() == GoalStatus.NONE && movie != images4)
			{
				step = 6;
			}
			else
			{
				step = 9;
			}
			
		}

	}
	

	// start playing the next tutorial video
	private void PlayNextVideo(Texture2D[] images)
	{
		// MaxWindow runs once here and windowSwitch keeps OnGUI expanding it on later calls.
		startTimer = true;			// start counting time for the images to play
		MaxWindow();				// resize window so it shows
		windowSwitch = true;		// open the window
		
		playOnceTimer = 0;
		movie = images;
		imageTimer = 0; 			// start playing video from the beginning
	}
	
	// wait for a certain number of seconds before the next step can play
	private void WaitAndDo(float time)
	{
		wait = true;
		start = true;
		countTime = 0;
		waitTime = time;
	}
	
	// counts first before the tutorial continues
	private void StartCountingTime()
	{
		countTime += Time.deltaTime;
		
		// Uses a strict comparison, so a wait of 0 still lasts one frame.
		if(countTime > waitTime)
		{
			wait = false;
			start = false;
		} 
		else
			wait = true;
	}
	
	
	
	// if the user clicks the window, it expands or shrinks
	private void UpdateMouseClickInWindow()
	{
		// get mouse position
		Vector2 pos = Input.mousePosition;
		
		// convert mouse position from LEFT BOTTOM to LEFT TOP
		pos.y = Screen.height - Input.mousePosition.y; 
		
		if( windowRect.Contains(pos) && Input.GetMouseButtonDown(0)) 
		{			
			// switch the window state
			windowSwitch = !windowSwitch;
		}
	}

	
	// Window function, expands window size, plays video to show how to finish this task
	private void WindowFunc (int windowID)
	{
		PlayImagesInOrder();
	}
	
	// play the video frames that show how to solve the current problem
	private void PlayImagesInOrder()
	{
		// if there's no movie to play, then return
		if(movie == null)
			return;
		
		// increase the timer for the tutorial video
		imageTimer += Time.deltaTime;
		
		// change the current frame of the video
		int spriteToUse = (int)(imageTimer * movieSpeed) % movie.Length;
		
		// draw the movie frame
		GUI.DrawTexture(movieTextRect, movie[spriteToUse]);
	}
	
	
	// minimize the window
	private void MinWindow()
	{		
		// if target size already reached, then stop transiting
		if(width < Screen.height * 4f / 3f / 2.5 && height < Screen.height / 2.5)
			return;
		
		// change window's size and position
		float changeWidth = (Screen.height * 4f / 3f / 1.15f) / (time/0.01f);
		float changeHeight = (Screen.height / 1.2f) / (time/0.01f);
		// Left moves right by the 4:3 width minus one fifteenth of it, spread over the same 20
		// increments, so the window slides towards the right edge as it shrinks.
		float changeLeft = (Screen.height * 4f / 3f - Screen.height * 4f / 3f / 15f) / (time/0.01f);
		
		width -= changeWidth;
		height -= changeHeight;
		left += changeLeft;
		
		windowRect = new Rect(left, top, width, height);
		movieTextRect = new Rect(15, 20, width-30, height-30);
	}
	
	
	// maximize the window
	private void MaxWindow()
	{		
		// if original size already reached, then stop transiting
		if(width >= Screen.height * 4f / 3f / 1.15f && height >= Screen.height / 1.2f)
			return;
		
		// change window's size and position
		float changeWidth = (Screen.height * 4f / 3f / 1.15f) / (time/0.01f);
		float changeHeight = (Screen.height / 1.2f) / (time/0.01f);
		float changeLeft = (Screen.height * 4f / 3f - Screen.height * 4f / 3f / 15f) / (time/0.01f);
		
		width += changeWidth;
		height += changeHeight;
		left -= changeLeft;
		
		windowRect = new Rect(left, top, width, height);
		// Insets here are 20 and 55 while MinWindow uses 15 and 30, so the frame jumps slightly
		// when switching direction.
		movieTextRect = new Rect(20, 20, width-55, height-55);
	}
	
	
	// add sound component
	private void AddSound()
	{
		source = gameObject.AddComponent<AudioSource>();
	}
	
	// sound play function
	private void PlaySound(AudioClip sound)
	{		
		if(sound && enableSound)
		{
			source.clip = sound;
			source.volume = soundVolume;
			source.Play();
		}
	}
	
}

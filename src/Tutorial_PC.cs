/*
 * Runs a stepwise tutorial: each stage shows a movie in a GUI window and plays a matching voice
 * clip, then waits for a game condition before moving on. Update drives the step machine in
 * TheTutorial and counts down any pause set by WaitAndDo through StartCountingTime; TheTutorial
 * returns early while a pause runs. OnGUI draws the window and animates it between full size and a
 * smaller size shifted right. It collapses the window once the current movie has played through,
 * and a click inside the window toggles between the two sizes.
 */
using UnityEngine;
using System;

// Tutorial window
public class Tutorial_PC : MonoBehaviour {
	public float soundVolume = 2.0f;
	public bool enableSound = true;
	
	float playOnceTimer = 0.0f;

	
	//=====windowsize========
	Rect windowRect = new Rect(Screen.width/11f,Screen.height/40f,Screen.width/1.15f,Screen.height/1.2f);
	//movie-window small
	Rect movieTextRect = new Rect(20, 20, Screen.width / 1.15f - 55, Screen.height / 1.2f - 55);
	
	//var for max & min
	float width = Screen.width / 1.15f;
	float height = Screen.height / 1.2f;
	float left = Screen.width / 11f;
	float top = Screen.height / 40f;
	/// <summary>
	/// time / 0.01 is 20, so each MaxWindow or MinWindow call changes the size by a twentieth of
	/// the full size.
	/// </summary>
	float time = 0.2f;
	
	bool startTimer = true;
	bool windowSwitch = true;
	
	GUIStyle tutSyle = new GUIStyle();
	
	MovieTexture[] movies = new MovieTexture[4];
	MovieTexture movie;
	Texture2D backgroundColor;
	CheckPointList checkPointList;
	GameObject[] blocks;
	GameObject ufo;
	
	bool start = false;
	bool wait = false;
	
	float waitTime = 0;
	float countTime = 0;
	
	/// <summary>
	/// The current tutorial stage, from 1 to 9. Step 9 has no branch, so reaching it ends the
	/// tutorial.
	/// </summary>
	int step = 1;
	
	Vector3 oldPos;
	
	
	AudioClip[] sounds = new AudioClip[4];
	AudioSource source;
	
	

	void Start () {
		
		checkPointList = transform.FindChild("CheckPointList").GetComponent<CheckPointList>();
		
		movies[0] = (MovieTexture)Resources.Load("TutorialAssets/tut01_drag_pc");
		movies[1] = (MovieTexture)Resources.Load("TutorialAssets/tut02_chkpt_pc");
		movies[2] = (MovieTexture)Resources.Load("TutorialAssets/tut03_ufo_pc");
		movies[3] = (MovieTexture)Resources.Load("TutorialAssets/tut04_rotate_pc");
		
		sounds[0] = (AudioClip)Resources.Load("Sounds/vo_tut01_drag_pc");
		sounds[1] = (AudioClip)Resources.Load("Sounds/vo_tut02_chkpt");
		sounds[2] = (AudioClip)Resources.Load("Sounds/vo_tut03_ufo_pc");
		sounds[3] = (AudioClip)Resources.Load("Sounds/vo_tut04_rotate_pc");
		
		backgroundColor = (Texture2D)Resources.Load("TutorialAssets/tutorial_Window");
		
		tutSyle.normal.background = backgroundColor;
		
		blocks = GameObject.FindGameObjectsWithTag("Blocks");
		
		ufo = GameObject.Find("UFO");
		
		AddSound();
		
	}
	
	void Update()
	{
		if(startTimer)
		{
			playOnceTimer += Time.deltaTime;
		}
		
		UpdateMouseClickInWindow();

		TheTutorial();
		
		
		
		if(start)
		{
			StartCountingTime();
		}
			

	}
	
	void OnGUI() {
		GUI.Window(1, windowRect, WindowFunc, string.Empty,tutSyle);
		
		// Collapses the window once per movie: after playOnceTimer passes the clip length,
		// startTimer stays cleared until PlayNextVideo sets it again.
		if(playOnceTimer > movie.duration && startTimer == true)
		{
			 
			startTimer = false;
			windowSwitch = false;
		}
		
		// Unity calls OnGUI several times per frame, so the resize advances once per GUI call, not
		// once per frame.
		if (windowSwitch)
		{
			MaxWindow();
		}
		else
		{
			MinWindow();
		}
	}
	
	void TheTutorial()
	{
		if(wait)
		{
			return;
		}
		
		// Steps fall through within one call unless WaitAndDo starts a pause. A pause always sets
		// wait, so the method returns at once, and the new step runs after the pause ends.
		if(step == 1)
		{
			PlayNextVideo(movies[0]);
			PlaySound(sounds[0]);
			step = 2;
		}

		if(step == 2)
		{
			// blocks is captured once in Start, so only those objects are checked for a tag
			// changed to Tower.
			for(int i = 0; i < blocks.Length; i++)
			{
				if(blocks[i].tag == "Tower")
				{
					step = 3;
					WaitAndDo(2.0f);
					if(wait)
					{
						return;
					}
					break;					
				}
			}
		}
		
		if(step == 3)
		{
			// If every checkpoint is already reached, the checkpoint movie is skipped and step 4
			// checks again in the same call.
			checkPointList.CountReachingPoints();
			if(!checkPointList.reachAllCheckPoints)
			{
				PlayNextVideo(movies[1]);
				PlaySound(sounds[1]);
				
				step = 4;
			}
			else
			{
				step = 4;
			}
		}
		
		
		if(step == 4)
		{
			checkPointList.CountReachingPoints();
			if(checkPointList.reachAllCheckPoints)
			{
				step = 5;
				WaitAndDo(2.0f);
				if(wait)
				{
					return;
				}
			}
		}
		
		if(step == 5)
		{
			PlayNextVideo(movies[2]);
			PlaySound(sounds[2]);
			step = 6;
			WaitAndDo(2.0f);
			if(wait)
			{
				return;
			}
		}
		
		if(step == 6)
		{
			Goal goal = GameObject.Find("Goal").GetComponent<Goal>();
			GoalTrigger goalTrigger = GameObject.Find("GoalTrigger").GetComponent<GoalTrigger>();
			
			if(goal.GetGoalStatus() == GoalStatus.NONE && !goalTrigger.charged && goalTrigger.touch)
			{
				step = 7;
				WaitAndDo(1.0f);
				if(wait)
				{
					return;
				}
			}
		}
		
		if(step == 7)
		{
			
			// Euler z between 45 and 315 means a tilt of more than 45 degrees either way, while 30
			// or 330 counts as upright. A tilted UFO plays the rotate movie and pauses 10 s;
			// otherwise the pause is 5 s.
			if(ufo.transform.rotation.eulerAngles.z > 45 && ufo.transform.rotation.eulerAngles.z < 315)
			{
				PlayNextVideo(movies[3]);
				PlaySound(sounds[3]);
				step = 8;
				WaitAndDo(10.0f);
				if(wait)
				{
					return;
				}
			}
			else
			{
				step = 8;
				WaitAndDo(5.0f);
				if(wait)
				{
					return;
				}
			}
		}
		
		if(step == 8)
		{
			Goal goal = GameObject.Find("Goal").GetComponent<Goal>();
			// The tutorial loops back to step 6 while the goal status is NONE. Once the rotate
			// movie is the current one, it moves to step 9 and finishes.
			if(goal.GetGoalStatus() == GoalStatus.NONE && movie != movies[3])
			{
				step = 6;
			}
			else
			{
				step = 9;
			}
		}
	}
	
	void PlayNextVideo(MovieTexture movieText)
	{
		startTimer = true;
		// Calling it here starts the growth at once, and OnGUI keeps calling it while windowSwitch
		// is true.
		MaxWindow();
		windowSwitch = true;
		playOnceTimer = 0.0f;
		movie = movieText;	
	}

	void WaitAndDo(float time)
	{
		wait = true;
		start = true;
		countTime = 0;
		waitTime = time;
	}
	
	/// <summary>
	/// Each frame adds Time.deltaTime. WaitAndDo(2), for example, releases the tutorial on the
	/// first frame the sum passes 2 s.
	/// </summary>
	void StartCountingTime()
	{
		countTime += Time.deltaTime;
		if(countTime > waitTime)
		{
			wait = false;
			start = false;
		}
		else
		{
			wait = true;
		}
	}
	
	void UpdateMouseClickInWindow()
	{ 
		Vector2 mousePos = Input.mousePosition;
		// Input.mousePosition counts y from the bottom, but GUI rectangles count from the top, so
		// y is flipped before the Contains test.
		mousePos.y = Screen.height - Input.mousePosition.y;
		
		if(windowRect.Contains(mousePos) && Input.GetMouseButtonDown(0))
		{
			
			//switching on/off window
			windowSwitch = !windowSwitch;
		}
		
		
	}
		
	
	
	void WindowFunc(int windowID) {
		
		GUI.DrawTexture(movieTextRect, movie);
		// Play runs on every GUI call, and with loop set the movie repeats while the window is
		// drawn.
		movie.Play();
		movie.loop = true;
		
	}
	
	void MinWindow()
	{
		// Shrinking stops only when both sides are under 1/2.5 of the screen. On a 1000×800 screen
		// the window reaches about 391×300 after 11 calls, with left moving about 47 pixels right
		// per call.
		if(width < Screen.width / 2.5 && height < Screen.height / 2.5)
		{
			return;
		}
		
		//for window width, height
		float widthDecrease = Screen.width / 1.15f / (time / 0.01f);
		float heightDecrease = Screen.height / 1.2f / (time / 0.01f);
		
		//for left, top
		float leftMove = ((Screen.width - (Screen.width / 15f)) / (time / 0.01f));
		
		width -= widthDecrease;
		height -= heightDecrease;
		left += leftMove;
		
		//to min window
		windowRect = new Rect(left, top, width, height);
		movieTextRect = new Rect(15, 20, width - 30, height - 30);
		
		
	}
	
	void MaxWindow()
	{
		// The width and height grow until they reach the full size.
		if(width >= Screen.width / 1.15f && height >= Screen.height / 1.2f)
		{
			return; 
		}
		
		//for window width, height
		float widthIncrease = Screen.width / 1.15f / (time / 0.01f);
		float heightIncrease = Screen.height / 1.2f / (time / 0.01f);
		
		//for left, top
		float leftMove = ((Screen.width - (Screen.width / 15f)) / (time / 0.01f));
		
		width += widthIncrease;
		height += heightIncrease;
		// left moves back by the same step that MinWindow adds, so equal numbers of shrink and
		// grow calls return it to its start.
		left -= leftMove;
		
		windowRect = new Rect(left, top, width, height);
		movieTextRect = new Rect(20, 20, width - 55, height - 55);
		
		
	}
	
	void AddSound()
	{
		source = gameObject.AddComponent<AudioSource>();
	}
	
	void PlaySound(AudioClip sound)
	{
		// Plays only when the clip loaded from Resources and enableSound is set.
		if(sound && enableSound)
		{
			source.clip = sound;
			source.volume = soundVolume;
			source.Play();
		}
	}
}

/*
 * In-game HUD drawn on every OnGUI pass. It shows a pause toggle with sliding back and restart
 * buttons, item counters over inventory spawn points, a remaining-blocks counter, a continue or
 * retry button once the level resolves, and a power-up meter. Start finds scene objects by name
 * and precomputes layout for a centered 4:3 area. Levels with a Goal object use goalRef, while
 * levels without one fall back to a MiniGame found on World or Level. Other scripts fill the meter
 * through AnimatePowerUpMeter and ResetPowerUpMeter, and choose the continue target through
 * GetNextLevel.
 */
using UnityEngine;
using System;

public class GUIInGame : MonoBehaviour {
	
	public GUISkin customSkin;

	public GUIStyle counterStyle;
    public GUIStyle pauseStyle;
	
	public bool earthquake;
	public AudioClip resetSound;

	public AudioClip continueSound;
	AudioClip _continueSound;
	
	Goal goalRef;
	NewInventory inv;
	TowerRemove towerRemove;

	/// <summary>
	/// The game area is 4:3 and as tall as the screen, so a 600-pixel-high screen gives an
	/// 800-pixel-wide area, centered by originX.
	/// </summary>
	private float GameWidth = Screen.height*4/3;
    private float GameHeight = Screen.height;
    private float counterIconSize;
	Vector3 screenPos;
	private float y;
	private float y1;
	/// <summary>
	/// Pixels moved per OnGUI call, not per second.
	/// </summary>
	private float scrollingSpeed = 10f;
	/// <summary>
	/// x0 is the rest position under the pause button; x1 and x2 are the current x positions of the
	/// back and restart buttons as they slide.
	/// </summary>
	private float x0;
	private float x1;
	private float x2;
	private float buttonSize;
	private float originX;
	private bool showOptions = false;
	private bool showPauseOptions = false;
	private Rect _pauseRect;
	private Rect _continueRect;
	private Rect _meterRect;
	private float meterHeight;
	private Texture backTex;
	private Texture restartTex;
	private Texture optionsTex;
	private Texture continueTex;
	private Texture[] pauseTex;
	private Texture[] counterTex;
	/// <summary>
	/// Counter textures are indexed by the count shown, so counts must stay below this.
	/// </summary>
	private int maxCounter = 25;
	/// <summary>
	/// 0 means running and 1 means paused; it also indexes pauseTex, so the pause texture shows
	/// while running and the start texture while paused.
	/// </summary>
	private uint pauseFlag;
	private Texture2D backgroundColor;
    private MiniGame miniGameRef;
    /// <summary>
    /// Target of the continue button unless GetNextLevel replaces it.
    /// </summary>
    private string nextLevel = "Menu_tiers";

	void Start () {

		// Time.timeScale persists across scene loads, so a restart from the pause menu would
		// otherwise begin frozen.
		Time.timeScale = 1f;
		
		if(GameObject.Find("NewInventory")!=null){
			inv = GameObject.Find("NewInventory").GetComponent<NewInventory>();
		}
		
		if(GameObject.Find("Level")!=null){
			towerRemove = GameObject.Find("Level").GetComponent<TowerRemove>();
		}

		_continueSound = continueSound;

		if (GameObject.Find("Goal")!=null){
			goalRef = GameObject.Find("Goal").GetComponent<Goal>();
		}else{
            // With no Goal, a TowerSelect on World is tried first, then a TowerRemove on Level.
            miniGameRef = GameObject.Find("World").GetComponent<TowerSelect>();
            if (miniGameRef == null)
            {
                miniGameRef = GameObject.Find("Level").GetComponent<TowerRemove>();
            }
		}
		
		earthquake = false;
		pauseFlag = 0;
		pauseTex = new Texture[2];
		restartTex = (Texture)Resources.Load("Buttons/restart");
		backTex = (Texture)Resources.Load("Buttons/back");
		continueTex = (Texture)Resources.Load("Buttons/next");
		pauseTex[0] = (Texture)Resources.Load("Buttons/pause");
		pauseTex[1] = (Texture)Resources.Load("Buttons/start");
		
		counterTex = new Texture[maxCounter];
		counterTex[0] = (Texture)Resources.Load("Buttons/inventory_counter");
		// Loads counter0 to counter24, so the texture index equals the number displayed.
		for (uint i=0; i<maxCounter; i++){
			counterTex[i] = (Texture)Resources.Load("Buttons/counter"+i);
		}
		backgroundColor = (Texture2D)Resources.Load("Textures/bgColor");
		
		// Example at height 600: buttonSize is 50, y is 545, and the pause button is a 55-pixel
		// square at the bottom-left of the game area; y1 sits 5 pixels lower so the 50-pixel
		// buttons line up beside it.
		buttonSize = GameHeight/12;
		counterIconSize = GameWidth/30;
		originX = (int)((Screen.width - GameWidth)/2);
		y = Screen.height - buttonSize*1.1f;
		y1 = y + buttonSize*0.1f;
		x0 = x1 = x2 = originX;
		_pauseRect = new Rect(originX, y, buttonSize*1.1f, buttonSize*1.1f);
		// A square one sixth of the height, centered in the game area, shared by the continue and
		// retry buttons.
		_continueRect = new Rect(originX + GameWidth/2 - GameHeight/12, GameHeight/2 - GameHeight/12, GameHeight/6, GameHeight/6);
		// The meter starts with zero height and grows through AnimatePowerUpMeter.
		_meterRect = new Rect(originX + GameWidth/50, GameHeight/4, GameWidth/20, 0);
	}
	
	void OnGUI () {
		GUI.skin = customSkin;
		
		if(!earthquake){
			DisplayCounter();
		}
		// While paused, a full-screen box in pauseStyle covers the scene.
		if(pauseFlag == 1){
			GUI.depth = 1;
			GUI.Box(new Rect(0, 0, Screen.width, Screen.height), "", pauseStyle);
		}
		// Runs before DisplayPauseOptions so a toggle takes effect in the same pass.
		PauseButton();
		DisplayPauseOptions(showPauseOptions);
		// Retry requires status 2 without isSkipAnyway, while continue requires the opposite, so
		// only one of them occupies _continueRect.
		DisplayRestart();
		DisplayContinue();
		DisplayCounterForRemoveBlock();
		if (goalRef != null){
			DisplayPowerUpMeter();
		}
	}
	
	void PauseButton(){
		if (GUI.Button(_pauseRect, pauseTex[pauseFlag])) {
			showPauseOptions = !showPauseOptions;
			if(pauseFlag == 0){
				OnPauseGame();
			}else{
				OnResumeGame();
			}
			// Flips 0 and 1.
			pauseFlag = (pauseFlag+1)%2;
		}
	}
	
	void DisplayPauseOptions(bool displayPause){
		if (displayPause){
			// Sliding out, the back button moves until it clears the pause button plus one slot;
			// with buttonSize 50 and x0 0, it stops at 105.
			if(x1<(x0 + buttonSize*1.1f + buttonSize*1)){
				x1 += scrollingSpeed;	
				if(x1>(x0 + buttonSize*1.1f + buttonSize*1)){
					x1 = x0 + buttonSize*1.1f + buttonSize*1;
				}
			}
			// The restart button starts only after the back button has passed the pause button and
			// trails it by a full button, stopping at 55 in the same example.
			if(x1>(x0 + buttonSize*1.1f) && x2<(x1 - buttonSize*1)){
				x2 += scrollingSpeed;
				if(x2>(x0 + buttonSize*1.1f)){
					x2 = x0 + buttonSize*1.1f;
				}
			}
			if ( GUI.Button( new Rect(x1, y1, buttonSize, buttonSize), backTex ) ) {
            	BackToLevelMenu();
			}
			if ( GUI.Button( new Rect(x2, y1, buttonSize, buttonSize), restartTex ) ) {
				// The restart is logged before the current scene is reloaded by name.
				Logger.Instance.LevelRestart(Application.loadedLevelName);
				Application.LoadLevel(Application.loadedLevelName);
			}
		}else{
			// Sliding in, the buttons are still drawn while retracting, but their clicks are
			// ignored.
			if(x1>x0){
				x1 -= scrollingSpeed;
				GUI.Button( new Rect(x1, y1, buttonSize, buttonSize), backTex );
			}
			if(x2>x0){
				x2 -= scrollingSpeed;
				GUI.Button( new Rect(x2, y1, buttonSize, buttonSize), restartTex );
			}	
		}

	}

	void DisplayCounter(){
		if (inv == null){
			return; //add this step to avoid the case when inventory didn't initialize and run into NullReferenceException
		}
		for (uint i=0; i<inv.numberOfItems.GetLength(0); i++){
			
			// Only the projected x is used, to centre each counter over its slot at a fixed height
			// of GameHeight/9.
			screenPos = Camera.main.WorldToScreenPoint( inv.spawnPositions[i] );
			
			// A zero count draws nothing; other counts index counterTex directly, so they must be
			// below maxCounter.
			if (inv.numberOfItems[i] != 0){
					GUI.Label(new Rect(screenPos.x - counterIconSize/2, GameHeight/9, counterIconSize, counterIconSize), counterTex[inv.numberOfItems[i]],counterStyle);
			}
			
		}
	}
	
	//Display Item count on the GUI in game
	void DisplayCounterForRemoveBlock(){
		if (towerRemove == null){
			return; 
		}
		
		// Shows the blocks above the minimum plus one, clamped to 0 through 24; for example, 10
		// blocks with a minimum of 7 shows counter4.
		GUI.Label(new Rect(GameWidth/15, GameHeight/15, counterIconSize*2, counterIconSize*2), counterTex[Mathf.Clamp(towerRemove.numberBlocks-towerRemove.numberMinimumTower+1, 0, maxCounter - 1)],counterStyle);

	
	}
	
	void DisplayContinue(){
		if (goalRef != null){
			// Status 1, or status 2 with isSkipAnyway set, offers continue and disables Drag so
			// the tower can no longer be moved.
			if (goalRef.GetGoalStatus() == 1 || (goalRef.GetGoalStatus() == 2 && goalRef.isSkipAnyway)){
				//disable mouse interaction
				if (GameObject.Find("World").GetComponent<Drag>() != null){
					GameObject.Find("World").GetComponent<Drag>().enabled = false;
				}
				if (GUI.Button(_continueRect, continueTex)) {
					// A missing MusicManager throws inside the try, which skips the sound and the
					// music change but still loads nextLevel.
					try{
					if (GameObject.Find("MusicManager").GetComponent<MusicBehaviour>().sound){
						audio.clip = _continueSound;
						audio.Play();
					}
					GameObject.Find("MusicManager").GetComponent<MusicBehaviour>().changeInLevel(2, EventArgs.Empty);
					}catch (NullReferenceException){
						print ("ignore sound state, change level");
					}
					Logger.Instance.ButtonClicked("NextLevelButton");
					Logger.Instance.LevelEnd(Application.loadedLevelName);
                    Application.LoadLevel(nextLevel);
				}
			}
		}

        if (miniGameRef != null)
        {
            // Mini-game levels offer continue when GetWin returns 1 or 2.
            if (miniGameRef.GetWin() == 1 || miniGameRef.GetWin() == 2)
            {
                if (GUI.Button(_continueRect, continueTex))
                {
                    try
                    {
                        if (GameObject.Find("MusicManager").GetComponent<MusicBehaviour>().sound)
                        {
                            audio.clip = _continueSound;
                            audio.Play();
                        }
                        GameObject.Find("MusicManager").GetComponent<MusicBehaviour>().changeInLevel(2, EventArgs.Empty);
                    }
                    catch (NullReferenceException)
                    {
                        print("ignore event capture");
                    }
                    Logger.Instance.ButtonClicked("NextLevelButton");
                    Logger.Instance.LevelEnd(Application.loadedLevelName);
                    Application.LoadLevel(nextLevel);
                }
            }
        }
	}

	void DisplayRestart(){
		if (goalRef != null){
			// Status 2 without skip offers a retry that reloads the current scene by build index.
			if (goalRef.GetGoalStatus() == 2 && !goalRef.isSkipAnyway){
				//disable mouse interaction
				GameObject.Find("World").GetComponent<Drag>().enabled = false;
				if (GUI.Button(_continueRect, restartTex)) {
					try{
					if (GameObject.Find("MusicManager").GetComponent<MusicBehaviour>().sound){
						audio.clip = _continueSound;
						audio.Play();
					}
					}catch (NullReferenceException){
						print ("ignore sound state");
					}
					Logger.Instance.ButtonClicked("RetryButton");
					Logger.Instance.LevelRestart(Application.loadedLevelName);
                    Application.LoadLevel(Application.loadedLevel);
				}
			}
		}
	}
	
	void OnPauseGame(){
		Logger.Instance.ButtonClicked("PausedButton");
		// A timeScale of 0 freezes physics and deltaTime-driven motion, and disabling Drag stops
		// blocks from being dragged.
		Time.timeScale = 0;
		if (GameObject.Find("World").GetComponent<Drag>() != null){
			GameObject.Find("World").GetComponent<Drag>().enabled = false;
		}
	}
	
	void OnResumeGame(){
		Logger.Instance.ButtonClicked("ResumeButton");
		Time.timeScale = 1;
		if (GameObject.Find("World").GetComponent<Drag>() != null){
			GameObject.Find("World").GetComponent<Drag>().enabled = true;
		}
		
	}
	
	void BackToLevelMenu(){
		Logger.Instance.ButtonClicked("BackButton");
		// Unfreezes time before loading, since timeScale would otherwise carry into the menu.
		Time.timeScale = 1;
		SequenceLoader sl = GameObject.Find("SequenceLoader").GetComponent<SequenceLoader>();
		// SequenceLoader maps the current level to its tier menu scene.
		Application.LoadLevel(sl.GetThisTier(Application.loadedLevelName));
	}
	
	//GUI of PowerUp Meter
	void DisplayPowerUpMeter(){
        GUI.Box(new Rect(_meterRect.x-4, _meterRect.y-7, _meterRect.width+10, GameHeight/6+20), string.Empty, GUI.skin.customStyles[2]);
		// The pivot is the midpoint of the full meter height (GameHeight/6), so the 180-degree
		// turn makes the fill grow up from the bottom of the frame.
		Vector2 pivot = new Vector2(_meterRect.x + _meterRect.width/2, _meterRect.y + GameHeight/12);
		GUIUtility.RotateAroundPivot(180, pivot);
		if (GUI.skin.customStyles.Length>0){
			GUI.skin.customStyles[0].normal.background = backgroundColor;
		}
		GUI.Box(_meterRect, backgroundColor, GUI.skin.customStyles[0]);
		// A second 180-degree turn restores the GUI matrix before the overlay is drawn.
		GUIUtility.RotateAroundPivot(180, pivot);
		GUI.Box(new Rect(_meterRect.x-3, _meterRect.y-7, _meterRect.width+10, GameHeight/6+20), string.Empty, GUI.skin.customStyles[1]);
	}
	//fill up the GUI of PowerUpMeter in GUI
	public void AnimatePowerUpMeter(float time){
		// Stops once the height exceeds the full height, which can overshoot it by one increment.
		if (meterHeight>GameHeight/6){
			return;
		}
		// Intended to be called once per frame with the total fill time; each call adds
		// (GameHeight/6)·deltaTime/time. At height 600, a time of 2 s and a deltaTime of 0.02,
		// that is 1 pixel per call, full after 100 calls. While paused, deltaTime is 0, so the
		// increment is 0.
		float incrementHeight = GameHeight/6/(time/Time.deltaTime);
		meterHeight += incrementHeight;
		_meterRect = new Rect(_meterRect.x, _meterRect.y, _meterRect.width, meterHeight);

	}

	public void ResetPowerUpMeter(){
		_meterRect = new Rect(_meterRect.x, _meterRect.y, _meterRect.width, 0);
		// meterHeight must be reset as well, because AnimatePowerUpMeter accumulates on it rather
		// than on the rect.
		meterHeight = 0;
	}

	public void GetNextLevel(){
        try
        {
            SequenceLoader sl = GameObject.Find("SequenceLoader").GetComponent<SequenceLoader>();
            // Stores the scene name SequenceLoader returns for the level after this one; without a
            // SequenceLoader, the default Menu_tiers stays.
            nextLevel = sl.UnlockLevel(Application.loadedLevelName);
        }
        catch (NullReferenceException)
        {
            print("ignore squence loader ");
        }
    }

}

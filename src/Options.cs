using UnityEngine;

/// <summary>
/// Draws the options and help buttons at the bottom right of the 4:3 play area, slides the sound
/// and music buttons out beside them, and slides the paged help window in.
/// </summary>
public class Options : MonoBehaviour {

	public GUISkin customSkin;
	public GUIStyle pauseStyle; // style for pasue texture
	
	public bool showOptions; // used for condition to display options
	public bool showHelp;    // used for condition to display help
	public bool onPause;
	
	public bool muteSFX;
	public bool muteBG;
	
	private Texture[] helpImage;	// used for reading help image from file

    /// <summary>
    /// 4:3 area sized from the screen height, e.g. a height of 768 gives a width of 1024.
    /// </summary>
    private float GameWidth = Screen.height * 4 / 3;
    private float GameHeight = Screen.height;

	private Rect optionsRect; // screen rect that is to be clicked to obtain options
	private Rect helpRect;	// screen rect that is to be clicked to obtain help
	private Rect popHelp; // used to pop up the help window
	private Rect quitRect;	//screen rect that is to be clicked to obtain quit

	
	private Texture optionsTex; // image to show when option button is on
	private Texture helpTex;	// image to show when help button is on
	private Texture xTex;		// image to show when x button is clicked
	private Texture leftTex;	//image to show when left button is clicked
	private Texture rightTex;	// image to show when right button is clicked
	private Texture quitTex;	// image to show when quit button is clicked
	private Texture[] soundTex;	// indexed image for soundOn or soundOff
	private Texture[] musicTex;	// indexed image for musicOn or musicOff
	
	private uint soundFlag;	// current flag for soundTex index
	private uint musicFlag;	// current flag for musicTex index
	
	private float y; 	// define the vertical position of the buttons
	private float y1;	// define the vertical position of the sliding buttons
	private float x0;	// define where the options button is
	private float x1;	// define where the sound button is
	private float x2;
	
	private float hx;	// define where to put the helpPopUpWindow
	private float hy;
	
	private float buttonSize;	//define the button size
	
	private float scrollingSpeed = 10.0f; // define parameter for window scrolling
	
	private uint currentHelpImageIndex; // define the start index for help image

	
	private MusicBehaviour mManager;
	
	private GUIStyle loadingStyle = new GUIStyle();
	
	void Awake() {

	}
	void Start () {
		// Integer division: a height of 768 gives 64, a height of 770 also gives 64.
		buttonSize = Screen.height / 12;
        y = Screen.height - (buttonSize * 1.1f);
        y1 = y + buttonSize * 0.1f;
		// All three buttons start at the closed spot. Example for 1366x768: 683 + 512 - 140.8 =
		// 1054.2, two 1.1-wide buttons left of the play area's right edge.
		x0 = x1 = x2 = (Screen.width / 2) + (Screen.height*2/3) - (buttonSize*2f) * 1.1f;
		showOptions = false;
		showHelp = false;
        hx = (GameWidth + GameHeight)/2.0f;

		hy = GameHeight;
		
        optionsRect = new Rect(x0, y, buttonSize * 1.1f, Screen.height / 12 * 1.1f);
        helpRect = new Rect(x0 + buttonSize * 1.1f, y, Screen.height / 12 * 1.1f, Screen.height / 12 * 1.1f);

		optionsTex = (Texture)Resources.Load("Buttons/options");
		helpTex = (Texture)Resources.Load("Buttons/help");
		quitTex = (Texture)Resources.Load("Buttons/x_button");
		
		soundTex = new Texture[2];
		soundTex[0] = (Texture)Resources.Load("Buttons/sound_OFF");
		soundTex[1] = (Texture)Resources.Load("Buttons/sound");
		
		musicTex = new Texture[2];
		musicTex[0] = (Texture)Resources.Load("Buttons/music_OFF");
		musicTex[1] = (Texture)Resources.Load("Buttons/music");
		
		xTex = (Texture)Resources.Load("Buttons/closeIcon");
		leftTex = (Texture)Resources.Load("Buttons/leftArrow");
		rightTex = (Texture)Resources.Load("Buttons/rightArrow");
		
		// Flag 1 indexes the "on" textures, which matches both mute flags starting false.
		soundFlag = 1;
		musicFlag = 1;
		
		muteSFX = muteBG = false;
		mManager = GameObject.Find("MusicManager").GetComponent<MusicBehaviour>();
		
		// The page index is 1-based (1..4); it is read as index - 1.
		currentHelpImageIndex = 1;
		helpImage = new Texture[4];
		// Only page 1 differs by platform; pages 2 to 4 load help_2 to help_4 on every platform.
		if(Application.platform == RuntimePlatform.Android){
			helpImage[0] = (Texture)Resources.Load("Textures/help_1_tablet");
		}
		else
			helpImage[0] = (Texture)Resources.Load("Textures/help_1_pc");
		
		for(uint i = 1; i < 4; i++){
			helpImage[i] = (Texture)Resources.Load("Textures/help_" + (i+1));
		}
	}
	
	void OnGUI(){
		GUI.skin = customSkin;
		GUI.depth = 0;
		
		// Options and help are hidden on intro and ending scenes, but the loading label still
		// shows there.
		if(!Application.loadedLevelName.Equals("Intro_PC") && !Application.loadedLevelName.Equals("Intro_Tablet")
		   && !Application.loadedLevelName.Equals("Ending_PC") && !Application.loadedLevelName.Equals("Ending_Tablet")){

			OptionButton();
			DisplayOptions(showOptions);
	    	PopHelpWindow(showHelp);
		}

	    if (Application.isLoadingLevel) {
			loadingStyle.fontSize = 20;
			loadingStyle.normal.textColor = Color.white;
			GUI.Label(new Rect(Screen.width / 2f - 50f, Screen.height / 2f - 50f, 100f, 100f), "Loading...", loadingStyle);
		}
	}
	
	
	void OptionButton(){
		if(GUI.Button(optionsRect, optionsTex))
			showOptions = !showOptions; // display options when button is on
		
		if(GUI.Button(helpRect, helpTex))
			showHelp = !showHelp; // display help when button is on
	}
	
	void DisplayOptions(bool display){

		if(display){
            // OnGUI runs several times per frame, so scrollingSpeed is pixels per call, not per
            // second. The clamp stops x1 exactly two button widths left of x0.
            if(x1 > (x0 - buttonSize*2.0f)){
				// move left to its open position
				x1 =  x1 - scrollingSpeed;
                if(x1 < (x0 - buttonSize*2.0f)){
                    x1 = x0 - buttonSize * 2.0f;
				}
			}
			// once x1 has moved far enough, slide x2 out
            if(x1 < (x0 - buttonSize) && x2 > x1 + (buttonSize*1.0f)){

				// move left to its open position
				x2 = x2 - scrollingSpeed;
                if(x2 < (x0 - buttonSize)){
                    x2 = x0 - buttonSize;
				}
			}
			
			// ChangeSound must run before the flag toggles, because it reads soundFlag and flag 1
			// still means "currently on".
			if(GUI.Button(new Rect(x1, y1, Screen.height / 12, Screen.height / 12), soundTex[soundFlag])){
				ChangeSound(soundFlag);
				soundFlag = (soundFlag + 1 ) % 2;
			}
			
			if(GUI.Button(new Rect(x2, y1, Screen.height / 12, Screen.height / 12), musicTex[musicFlag])){
				PlayMusic(musicFlag);
				musicFlag = (musicFlag + 1) % 2;
			}
		}
		
		else { // if the display flag is not on
			// While closing, the buttons are drawn only for display, and their clicks are ignored
			// until they slide back to x0.
			if(x1 < (x0)){ // before reaching the display origin
				x1 = x1 + scrollingSpeed; // scroll back to the right
                GUI.Button(new Rect(x1, y1, buttonSize, buttonSize), soundTex[soundFlag]);
			}
			
			if(x2 < (x0)){ // before reaching the display origin
				x2 = x2 + scrollingSpeed; // scroll back to the right
                GUI.Button(new Rect(x2, y1, buttonSize, buttonSize), musicTex[musicFlag]);
			}
		}
	}
	
	/// <summary>
	/// Reads the field, not the argument. Flag 1 (on) turns sound off.
	/// </summary>
	void ChangeSound(uint flag){
		
		if(soundFlag == 1){
			mManager.sound = false;
		}
		else {
			mManager.sound = true;
		}
		
	}
	
	/// <summary>
	/// Flag 1 means music is playing now, so this click pauses it.
	/// </summary>
	void PlayMusic(uint flag){
		if(flag == 1){
			mManager.music = false;
			mManager.Pause();
		}
		else{
			mManager.music = true;
			mManager.Play();
		}
	}
	
	/// <summary>
	/// The window grows from the bottom-right corner to a fixed rect. For a height of 768 the rect
	/// is 896 wide (0.875 of 1024), centred, from y 76.8 to 691.2, and the left edge moves 30.72
	/// per call.
	/// </summary>
	void PopHelpWindow(bool display){
		if(display){
            if(hx > (Screen.width / 2f - (Screen.height * 4f / 3f *0.875f / 2f))){
                hx = hx - Screen.height / 25f;
                if(hx < (Screen.width / 2f - (Screen.height * 4f / 3f *0.875f / 2f))){
                    hx = Screen.width / 2f - (Screen.height * 4f / 3f * 0.875f / 2f);
				}
			}
			
            if(hy > Screen.height * 0.1f){
                hy = hy - GameHeight / 25;
                if(hy < Screen.height * 0.1f){
                    hy = Screen.height * 0.1f;
				}
			}
            
            float height = (Screen.height * 0.9f) - hy;
            float width = (Screen.width / 2f + (Screen.height * 4f / 3f *0.875f / 2f)) - hx;
			popHelp = new Rect(hx, hy, width, height);
			GUI.Window(0, popHelp, helpFunction, helpImage[currentHelpImageIndex - 1]);
		}
		else{ // if the help window is not open
            hx = Screen.width / 2f + (Screen.height * 4f / 3f *0.875f / 2f);
            hy = Screen.height * 0.9f;
		}
	}

    void helpFunction(int windowID){
        // Keeps window 0 above the rest of the GUI so its arrow and close buttons take the clicks.
        GUI.BringWindowToFront(0);
		if(GUI.Button(new Rect(0, Screen.height * 0.8f / 2 - (buttonSize/2), buttonSize, buttonSize), leftTex)){
			if(currentHelpImageIndex > 1) currentHelpImageIndex--;
		}
		
        if(GUI.Button(new Rect((Screen.height * 4 / 3 * 0.87f) - buttonSize ,
                               Screen.height * 0.8f / 2 - (buttonSize/2),
                               buttonSize,
                               buttonSize),
                               rightTex)){
			if(currentHelpImageIndex < 4) currentHelpImageIndex++;
		}

        // Closing resets to page 1, so help always reopens at the start.
        if(GUI.Button(new Rect(
                              Screen.height * 4 / 3 * 0.875f * 9 / 10 - GameHeight / 30,
			                  Screen.height / 100,
			                  GameHeight / 20,
			                  GameHeight / 20),
			                  xTex)){
			showHelp = false;
			currentHelpImageIndex = 1;
		}
	}
}

/*
 * Tier-select screen. Start reads the tier scene names from SequenceLoader, where an entry of "0"
 * marks a locked tier. OnGUI draws four tier columns, putting locked ones under a lock image. Keys
 * 8 and 4 in Update jump straight to final levels chosen by SequenceLoader, bypassing the buttons.
 */
using UnityEngine;

public class MenuTiers : MonoBehaviour {
	
	public GUISkin customSkin;
	public GUIStyle tierStyle;
	
	private float GameWidth = Screen.height*4/3;
    private float GameHeight = Screen.height;
	
	private float buttonSize;
	private float tierButtonWidth;
	private float tierButtonHeight;
	
	private float offsetX;
	private float offsetY;
	
	
	private float originX;
	
	private Rect _backRect;
	private Texture backTex;
	private Texture lockTex;
	private Texture[] tierTex;

	private SequenceLoader sl;
	private string[] tierOrder;
	private bool orderLoaded;
	private string testStr = "test";
	
	void Awake(){
	}
	
	void Start () {
		
		sl = GameObject.Find("SequenceLoader").GetComponent<SequenceLoader>();
		tierOrder = sl.getTierOrder();
		orderLoaded = true;
		buttonSize = GameHeight/12;
		tierButtonWidth = GameWidth/6;
		tierButtonHeight = GameHeight*2/3;
		// Four buttons of GameWidth/6 fill four sixths of the five-sixths group, leaving
		// GameWidth/6 for three gaps; at width 800, that is 133.3-pixel buttons with 44.4-pixel
		// gaps.
		offsetX = (GameWidth*5/6 - tierButtonWidth*4)/3;
		originX = (int)((Screen.width - GameWidth)/2);
		_backRect = new Rect(originX , GameHeight - buttonSize*1.1f , buttonSize*1.1f, buttonSize*1.1f);
		
		backTex = (Texture)Resources.Load("Buttons/back");
		lockTex = (Texture)Resources.Load("Buttons/lock_Tiers");
		tierTex = new Texture[4];
		for (uint i=0; i<tierTex.Length; i++){
			tierTex[i] = (Texture)Resources.Load("Buttons/tier_"+(i+1));
		}
	}
	
	void Update () {
		if (Input.GetKeyDown("8")){
            string levelName = sl.GetComponent<SequenceLoader>().GetFinalContrastingCase();
            // A null name loads nothing and leaves the music tier unchanged.
            if (levelName != null)
            {
                Application.LoadLevel(levelName);
                // The last tier's number is the number of tiers, locked or not.
                GameObject.Find("MusicManager").GetComponent<MusicBehaviour>().setTier(tierOrder.Length);
            }
		}
		if (Input.GetKeyDown("4")){
			string levelName = sl.GetComponent<SequenceLoader>().GetFinalTierLevelOne();
            if (levelName != null)
            {
                Application.LoadLevel(levelName);
                GameObject.Find("MusicManager").GetComponent<MusicBehaviour>().setTier(tierOrder.Length);
            }
		}
	}
	
	void OnGUI () {
		GUI.skin = customSkin;
		
		if (orderLoaded){
			TierButton();
		}
		BackButton();
	}

	void BackButton () {
		if ( GUI.Button( _backRect, backTex ) ) {
			Application.LoadLevel("Menu_main");
		}
	}
	
	void TierButton(){
		GUI.BeginGroup(new Rect(originX + buttonSize*1.5f, GameHeight/6, GameWidth*5/6, GameHeight*2/3));
		// Fixed at four tiers, so tierOrder needs at least four entries to match tierTex.
		for (uint i=0; i<4; i++){
		if (!tierOrder[i].Equals("0")){
		if (GUI.Button(new Rect((tierButtonWidth + offsetX)*i, 0, tierButtonWidth, tierButtonHeight), tierTex[i], tierStyle)){
					testStr = tierOrder[i];
					Application.LoadLevel(tierOrder[i]);
					// The tier number is parsed from the single character at index 5 of the scene
					// name.
					GameObject.Find("MusicManager").GetComponent<MusicBehaviour>().setTier(int.Parse(tierOrder[i].Substring(5,1)));
		}
		}else{
			// Locked tiers draw their texture as an inert label, with the lock centered vertically
			// over it.
			GUI.Label(new Rect((tierButtonWidth + offsetX)*i, 0, tierButtonWidth, tierButtonHeight), tierTex[i] ,tierStyle);
			GUI.Label(new Rect((tierButtonWidth + offsetX)*i, GameHeight/3 - tierButtonHeight/4, tierButtonWidth, tierButtonHeight/2), lockTex);
			
		}
		
		
		}
	
		GUI.EndGroup();
	}
	
}

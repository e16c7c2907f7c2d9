/*
 * Level-select grid for one tier. Start fetches the tier's level order and the unlocked count
 * (atLevel) from SequenceLoader, picks a grid shape and sizes buttons to it. OnGUI draws the
 * levels row by row. Levels up to atLevel load their scene and switch the music, while later ones
 * show their button under a lock.
 */
using UnityEngine;
using System;

public class MenuLevels : MonoBehaviour {
	
	public GUISkin customSkin;
	public GUIStyle lockLabelBack;
	public GUIStyle lockLabelFront;
	
	public string tierScene;
	
	private float GameWidth = Screen.height*4/3;
    private float GameHeight = Screen.height;
	
	private float buttonSize;
	private float levelButtonSize;
	
	private float offsetX;
	private float offsetY;
	
	private float originX;
	
	private Rect _menuWindowRect;
	private Rect _backRect;
	
	private Texture backTex;
	private Texture lockTex;
	private Texture[] buttonTex;
	
	private string[] levelOrder;
	private int availableLevel;
	
	private int numX;
	private int numY;

	void Start () {
		SequenceLoader sl = GameObject.Find("SequenceLoader").GetComponent<SequenceLoader>();
		levelOrder = sl.getLevelOrder(tierScene);
		availableLevel = sl.atLevel;
        GetArrangement(levelOrder.Length, ref numX, ref numY);
		buttonSize = GameHeight/12;
		// Example: height 600 with 3 columns gives 125-pixel buttons.
		levelButtonSize = GameHeight/(numX*1.6f);

        // Gap between columns and rows; a single column or row has no gap, so it divides by one.
        offsetX = (GameWidth*2/3 - levelButtonSize*numX)/Math.Max(numX-1, 1);
        offsetY = (GameHeight*2/3 - levelButtonSize*numY)/Math.Max(numY-1, 1);
	
		originX = (int)((Screen.width-GameWidth)/2);
		_backRect = new Rect(originX , GameHeight - buttonSize*1.1f , buttonSize*1.1f, buttonSize*1.1f);
		
		buttonTex = new Texture[levelOrder.Length];
		for (uint i=0; i<levelOrder.Length; i++){
			// Textures are named level1 onward, matching the 1-based order.
			buttonTex[i] = (Texture)Resources.Load("Buttons/level"+(i+1));
		}
		
		backTex = (Texture)Resources.Load("Buttons/back");
		lockTex = (Texture)Resources.Load("Buttons/lock");
	}
	
	void Update () {
	}
	
	void OnGUI () {
		GUI.skin = customSkin;
		LevelButton();
		BackButton();
	}
	
	//Back to the Menu_tiers, allowing students to choose the level they want to visit
	void BackButton () {
		if ( GUI.Button( _backRect, backTex ) ) {
			Application.LoadLevel("Menu_tiers");
		}
	}
	
	
	void LevelButton(){
		// order is 1-based, so texture and scene lookups subtract one.
		int order = 1;
		bool breakout = false;
		// The group covers the central two thirds of the game area, and the button rects are
		// relative to it.
		GUI.BeginGroup(new Rect(originX + GameWidth/2 - GameWidth/3, GameHeight/2 - GameHeight/3, GameWidth*2/3, GameHeight*2/3));
		
		
		for (uint j=0; j<numY; j++){
			for (uint i=0; i<numX; i++){
								if (order<=availableLevel){
				if ( GUI.Button( new Rect(0+(levelButtonSize + offsetX)*i, 0+(levelButtonSize + offsetY)*j, levelButtonSize, levelButtonSize), buttonTex[order-1])) {
					Application.LoadLevel(levelOrder[order-1]);
					GameObject.Find("MusicManager").GetComponent<MusicBehaviour>().changeInLevel(2, EventArgs.Empty);
				}
				}else{
						GUI.Label(new Rect(0+(levelButtonSize + offsetX)*i, 0+(levelButtonSize + offsetY)*j, levelButtonSize, levelButtonSize), buttonTex[order-1], lockLabelBack);
						GUI.Label(new Rect(0+(levelButtonSize + offsetX)*i, 0+(levelButtonSize + offsetY)*j, levelButtonSize, levelButtonSize), lockTex, lockLabelFront);
						}
				// Stops after the last level, leaving any remaining cells of the final row empty.
				if (order<levelOrder.Length){
					order++;
				}else{
					breakout = true;
					break;
				}
			}
			if (breakout){
				
				break;
			}
		}
		GUI.EndGroup();
	}
	
	void GetArrangement(int num, ref int numX, ref int numY){
        int a = -1;
        // Starts from the smallest square that fits num. If a square with one row fewer still
        // fits, it uses a by a-1. Otherwise, if the square wastes more than a/2 cells (integer
        // division), it uses a+1 by a-1. Examples: 6 gives 3×2, 7 gives 4×2, 8 gives 3×3, and 13
        // gives 5×3.
        a = Mathf.CeilToInt(Mathf.Sqrt(num));
        numX = a;
        numY = a;
        int x = a * a;

        if (x - a >= num){
            numX = a;
            numY = a - 1;
        }
        else if (x - num > a / 2){
            numX = a+1;
            numY = a - 1;
        }
	}
	
}

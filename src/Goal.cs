/*
 * Stores the level result given to SetGoal: 1 for a win and 2 for a loss. On a win it saves a
 * "Win" screenshot and asks GUIInGame for the next level. On a loss it saves a "Lost" screenshot
 * and advances only when isSkipAnyway is set.
 */
using UnityEngine;

public class Goal : MonoBehaviour {
	private int reachGoal = 0;
	private ScreenCapture screenCapture;
	private GUIInGame gui;
	public bool isSkipAnyway = false;
		
	// Use this for initialization
	void Start () {
		gui = GameObject.Find("GUIInGame").GetComponent<GUIInGame>();
		// A missing EventCapture throws here, which leaves screenCapture null; the catches in SetGoal
		// then skip screenshots.
		try {
			screenCapture = GameObject.Find("EventCapture").GetComponent<ScreenCapture>();
		} catch (System.NullReferenceException) {
			print ("ignore capture data");
		}
	}
	
	public void SetGoal(int goalStatus) {
		reachGoal = goalStatus;
		if (goalStatus == 1) {
			try {
				screenCapture.ScreenShotPNG("Win");
			} catch (System.NullReferenceException) {
				print ("ignore capture data");
			}
			// A win always advances, whether or not the screenshot succeeded.
			gui.GetNextLevel();
		}
		if (goalStatus == 2) {
			try {
				screenCapture.ScreenShotPNG("Lost");
			} catch (System.NullReferenceException) {
				print ("ignore sound state ");
			}
			if (isSkipAnyway){
				gui.GetNextLevel();
			}
		}
	}
	
	public int GetGoalStatus() {
		return reachGoal;
	}
	
	public void PlayReachGoalEffect() {
		
	}
}

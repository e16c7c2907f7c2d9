/*
 * Main menu with a centered start button that hands off to SequenceLoader.setStart and a quit
 * button. It also has a numeric login field and a switch that writes the student ID and the
 * logging flag into LogData's static fields.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class MenuMain : MonoBehaviour {
	
	public GUISkin customSkin;

	
	private Rect _startRect;
	private Rect _logginRect;
	private Rect _quitRect;
	
	private string username;
	
	private Texture startTex;
	private Texture quitTex;

	void Start () {
		
		
		// A square one sixth of the screen height, centered on screen.
		_startRect = new Rect(Screen.width /2 - Screen.height/12, Screen.height/2 - Screen.height/12, Screen.height/6, Screen.height/6);
		
		_startRect = new Rect(Screen.width /2 - Screen.height/12, Screen.height/2 - Screen.height/12, Screen.height/6, Screen.height/6);
		startTex = (Texture)Resources.Load("Buttons/start");
		
		_logginRect = new Rect(Screen.width/2 - Screen.width/8, Screen.height/2 + Screen.height/6, Screen.width/4, Screen.height/24);
		
		
		quitTex = (Texture)Resources.Load("Buttons/x_button");
		// Bottom-left square, 1.1 times a twelfth of the screen height.
		_quitRect = new Rect(0, Screen.height-Screen.height/12*1.1f, Screen.height/12*1.1f, Screen.height/12*1.1f);
		


		
		username = "1";
	}
	
	void Update () {
	}
	
	void OnGUI () {
		GUI.skin = customSkin;
		
		if (GUI.Button(_startRect, startTex)) {
			GameObject.Find("SequenceLoader").GetComponent<SequenceLoader>().setStart();
		}
		
		if(GUI.Button(_quitRect, quitTex)){
			Application.Quit();
		}
	}
	
	void LogginBox(){
		// The field accepts at most 8 characters, and the regex then removes everything except
		// digits and spaces.
		username = GUI.TextField(_logginRect, username, 8);
		username = Regex.Replace(username, @"[^0-9 ]", string.Empty);
	}

	void LoginSwitch(bool data){
		// An empty name keeps the previous studentID.
		if (username!= string.Empty){
			LogData.studentID = System.Convert.ToInt32(username);

		}
		LogData.flag = data;
		if (data){
			// Accessing Instance creates LogData on first use, which also logs the session start.
			LogData.Instance.NewStart();
		}
	}
}

using UnityEngine;
public class ScreenCapture : MonoBehaviour {
	public bool screenshotEnable = false;
	/// <summary>
	/// Game area is a 4:3 box sized from screen height.
	/// </summary>
	private float GameWidth = Screen.height*4/3;
    private float GameHeight = Screen.height;
	
	public void ScreenShotPNG(string name){
	}
}

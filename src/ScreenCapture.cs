using UnityEngine;
using System.IO;
public class ScreenCapture : MonoBehaviour {
	public bool screenshotEnable = false;
	/// <summary>
	/// Game area is a 4:3 box sized from screen height.
	/// </summary>
	private float GameWidth = Screen.height*4/3;
    private float GameHeight = Screen.height;
	
	/// <summary>
	/// Saves the game area as Screenshots/name.png under the data path, only while screenshots are
	/// enabled.
	/// </summary>
	public void ScreenShotPNG(string name){
		if (!screenshotEnable) {
			return;
		}
		Texture2D screenShot = new Texture2D((int)GameWidth, (int)GameHeight, TextureFormat.RGB24, false);
		screenShot.ReadPixels(new Rect((Screen.width - GameWidth) / 2, 0, GameWidth, GameHeight), 0, 0);
		screenShot.Apply();
		string directory = Application.dataPath + "/Screenshots/";
		Directory.CreateDirectory(directory);
		File.WriteAllBytes(directory + name + ".png", screenShot.EncodeToPNG());
	}
}

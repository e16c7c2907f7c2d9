/*
 * Hides the system cursor and draws a texture at a quarter of its size at the mouse position,
 * restoring the system cursor when this object is destroyed.
 */
using UnityEngine;

public class CursorChange : MonoBehaviour {
	public Texture cursorImage;
    private Vector3 mousePos;

	void Start () 
	{
		Screen.showCursor = false;
	}
	
	void OnGUI()
	{
        mousePos = Input.mousePosition;
		// GUI y runs down from the top while mouse y runs up, so Screen.height minus y converts
		// between them.
		Rect position = new Rect(mousePos.x, Screen.height- mousePos.y, cursorImage.width*0.25f, cursorImage.height*0.25f);
		GUI.Label(position, cursorImage);	
	}

	void OnDestroy()
	{
		Screen.showCursor = true;
	}
}

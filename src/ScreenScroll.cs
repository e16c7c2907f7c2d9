using UnityEngine;

/// <summary>
/// Scrolls the camera while the pointer is in the top or bottom band. The shelf and menu blocks
/// move by the same amount so they stay fixed on screen, and scrolling stops once the camera's view
/// edge passes a limit object.
/// </summary>
public class ScreenScroll : MonoBehaviour {
    
	public GameObject LimitButtom;
	public GameObject LimitTop;
	private NewInventory newInv;
	private GameObject shelf;
	
	private float mPosY  ; // used for mousePosition.y
	private float camPosY;
	private float limitMin;
	private float limitMax;
	private float scrollHeight ; // area with user can dizzle the camera
	private float scrollSpeed ;
	private Vector3 moveAmount;
	
	void Start () {
		newInv = GameObject.Find("NewInventory").GetComponent<NewInventory>();
		shelf  = GameObject.Find("shelf");
		
		// Integer division: a height of 768 gives a 7-pixel band.
		scrollHeight = Screen.height / 100;
		scrollSpeed = 10;
		
		limitMin = LimitButtom.transform.position.y;
		limitMax = LimitTop.transform.position.y;

	}
	
	void Update () {
		// check the mouse position in the screen
		mPosY = Input.mousePosition.y;
		
		// check the camera position relative to world
		camPosY = Camera.main.transform.position.y ;
		
		
		// Scaled by deltaTime, so the speed is 10 world units per second at any frame rate.
		moveAmount = Vector3.down * scrollSpeed * Time.deltaTime;
		
		if(mPosY < scrollHeight && 
		   (camPosY - Camera.main.orthographicSize) > limitMin){
			// move
			Camera.main.transform.Translate(moveAmount);
			shelf.transform.Translate(moveAmount);
			
			// move all icons
			foreach(GameObject Go in newInv.itemsOnMenu){
				Go.transform.Translate(moveAmount);
			}
		}
		
		if(mPosY >= Screen.height - scrollHeight &&
		   (camPosY + Camera.main.orthographicSize) < limitMax){
			// move
			Camera.main.transform.Translate(-moveAmount);
			shelf.transform.Translate(-moveAmount);
			
			// move all icons
			foreach(GameObject Go in newInv.itemsOnMenu){
				Go.transform.Translate(-moveAmount);
			}
		}
				
	}
}

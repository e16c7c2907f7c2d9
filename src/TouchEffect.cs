/*
 * While the left mouse button is held, this object follows the pointer on the z = 0 plane and
 * emits particles; release stops emission.
 */
using UnityEngine;

public class TouchEffect : MonoBehaviour {
	
	private bool mouseHold;
	
	void Update(){
		if(Input.GetMouseButtonDown(0))
			mouseHold = true;
		
		if(Input.GetMouseButtonUp(0)){
			mouseHold = false;
			
			transform.particleEmitter.emit = false;
		}
		
		if(mouseHold){		
			Vector3 mouseWorldPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

			mouseWorldPosition.z = 0;
			transform.position = mouseWorldPosition;
			transform.particleEmitter.emit = true;
		}
	}
}

using UnityEngine;

/// <summary>
/// Added by ClickVanish to a detached block: it follows the pointer on the play plane while the
/// left button is held, and stops once the button is let go.
/// </summary>
public class Move : MonoBehaviour {
	
	void Update () {
		if (Input.GetMouseButton(0)) {
			Vector3 mouseWorldPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			mouseWorldPosition.z = 0;
			transform.position = mouseWorldPosition;
		} else {
			enabled = false;
		}
	}
}

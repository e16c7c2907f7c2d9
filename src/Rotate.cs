/*
 * Lets the player turn this object about the world z axis: right click or space snaps it back one
 * quarter turn and logs the rotation, and the arrow keys turn it freely while held. Its
 * rigidbody's z rotation is frozen again at the end of every frame, so only this input turns it.
 */
using UnityEngine;

[AddComponentMenu("FinalLogger/Test/Rotate")]
public class Rotate : MonoBehaviour {
	
	private Vector3 initRotationAngle;
	
	public int rotateSpeed = 100;
	
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetMouseButtonDown(1) || Input.GetKeyDown("space")) 
		{
				// The angle is rounded to a whole degree and compared with quarter-turn bounds.
				// For example, 45 or 90 snaps to 0, 135 snaps to 90, and 0 wraps to 270, so each
				// press steps back to the next lower multiple of 90.
				int newRotation = Mathf.RoundToInt(gameObject.transform.rotation.eulerAngles.z);
				if(newRotation > 0.1f && newRotation <= 90.1f)
				{
					gameObject.transform.eulerAngles = new Vector3(0, 0, 0);
				}
				if(newRotation > 90.1f && newRotation <= 180.1f)
				{
					gameObject.transform.eulerAngles = new Vector3(0, 0, 90);
				}
				if(newRotation > 180.1f && newRotation <= 270.1f)
				{
					gameObject.transform.eulerAngles = new Vector3(0, 0, 180);
				}
				if((newRotation > 270.1f && newRotation < 360.1f) || newRotation == 0)
				{
					gameObject.transform.eulerAngles = new Vector3(0, 0, 270);
				}
			Logger.Instance.ObjectRotated(gameObject);
		}
		if(Input.GetKey(KeyCode.LeftArrow)|| Input.GetKey(KeyCode.RightArrow))
		{
			// The z rotation is unfrozen only for this frame so that Rotate can turn the object,
			// and the direction follows the sign of the horizontal axis.
			gameObject.rigidbody.constraints = 
				RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
			gameObject.transform.Rotate(-Vector3.forward,
				Input.GetAxis("Horizontal") * rotateSpeed * Time.deltaTime, 
				Space.World);
		}
		gameObject.rigidbody.constraints = 
			RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
	}
}

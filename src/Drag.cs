/*
 * Handles mouse dragging of scene objects through a spring joint. On the frame the left button
 * goes down, Update raycasts from the main camera and accepts only rigidbodies tagged Blocks, UFO
 * or Tower. It lightens the hit body, attaches it to a kinematic holder with a SpringJoint and
 * starts DragObject. While the button is held, DragObject moves the holder along the mouse ray. On
 * release it restores the saved mass and drag, then either returns a block or tower to the
 * inventory or drops the object into the scene.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;
using System;

public class Drag : MonoBehaviour {

	public bool DataCollection = false;
	public AudioClip clickSound, releaseSound;
	public bool isDragging = false;
	private NewInventory newInv;
	/// <summary>
	/// Only lightMass gets the 1.0f initializer. heavyMass holds the grabbed body's original mass,
	/// saved in Update and written back on release in DragObject.
	/// </summary>
	private float heavyMass, lightMass = 1.0f;

	/// <summary>
	/// While false, the joint anchor stays at the holder's origin (the else branch in Update), so
	/// the body is pulled by its pivot.
	/// </summary>
	bool attachToCenterOfMass = false;
	
	public SpringJoint springJoint;

	float spring = 10.0f;
	float damper = 5.0f;
	float drag = 10.0f;
	float angularDrag = 5.0f;
	float distance = 0.2f;

	public EventHandler reportChange;

	void Start()
	{
		newInv = GameObject.Find("NewInventory").GetComponent<NewInventory>();
	}
	
	public void addListener(GameObject obj)
	{
	}
	
	void Update() {
		// A drag starts only on the press frame; holding the button is tracked inside the
		// DragObject coroutine.
		if(!Input.GetMouseButtonDown(0))
			return;
		
		// Generate a ray going out from the current mouse position from the main camera
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		
		RaycastHit hit;

		// Send out ray, then check whether intersted object is hit
		if (!Physics.Raycast(ray, out hit, 100))
			return;
		
		if (!hit.rigidbody) 
			return;

		if(hit.transform.tag!="Blocks" && hit.transform.tag!="UFO" && hit.transform.tag!="Tower")
			return;

		isDragging = true;

		if (hit.transform.tag != "UFO") {
			// The first child's renderer is shown while a non-UFO object is held and hidden again
			// in DragObject after release, so every such object needs at least one child.
			hit.transform.GetChild(0).renderer.enabled = true;
		}

		newInv.itemsOnMenu.Remove(hit.transform.gameObject);
		// Z is forced to 0 so the object stays in the play plane; a dropped object later gets its
		// Z position frozen.
		hit.transform.position = new Vector3 (hit.transform.position.x, hit.transform.position.y, 0);
		hit.rigidbody.isKinematic = false;

		if (hit.rigidbody.gameObject.tag == "Blocks") {
			// Passing true tells the inventory a block was taken out; the return path in
			// DragObject calls ChangeNumber with false.
			newInv.ChangeNumber(hit.rigidbody.gameObject, true, hit.rigidbody.gameObject.tag);
			Logger.Instance.ObjectGrabbedFromInventory(hit.transform.gameObject);
		} else {
			Logger.Instance.ObjectGrabbed (hit.transform.gameObject);
		}

		heavyMass = hit.rigidbody.mass;
		hit.rigidbody.mass = lightMass;

		// Add AudioSource
		if(hit.rigidbody.gameObject.GetComponent("AudioSource") == null)
		{
			hit.rigidbody.gameObject.AddComponent("AudioSource");
		}
		
		// If MusicManager is absent, Find returns null and the NullReferenceException is caught,
		// so the grab continues silently.
		try{
			if(GameObject.Find("MusicManager").GetComponent<MusicBehaviour>().sound == true)
			{
				//only play the sound fx when the music is on
				hit.rigidbody.gameObject.audio.clip = clickSound;
				hit.rigidbody.gameObject.audio.Play();
			}}
		catch(System.NullReferenceException){
			print ("ignore background music");
		}
		
		if(hit.rigidbody.gameObject.GetComponent("BlockCollision")!=null)
		{
			BlockCollision scriptB = hit.rigidbody.gameObject.GetComponent("BlockCollision") as BlockCollision;
			scriptB.playSound = true;
		}
		
		// Add Rotation
		if(hit.rigidbody.gameObject.GetComponent("Rotate") == null)
		{
			hit.rigidbody.gameObject.AddComponent("Rotate");
		}
		
		// Make sure there is not already a springJoint instance attached
		if (!springJoint) {
			// The holder is created once and reused for later drags. Being kinematic, it moves
			// only when its position is set, and the spring pulls the connected body toward it.
			GameObject go = new GameObject("Rigidbody dragger");
			Rigidbody body = go.AddComponent<Rigidbody> ();
			springJoint = go.AddComponent<SpringJoint> ();
			body.isKinematic = true;
		}

		springJoint.transform.position = hit.transform.position;

		if (attachToCenterOfMass) {
			// The centre of mass is turned into a world point and then into the holder's local
			// space, which is what SpringJoint.anchor expects.
			Vector3 anchor = transform.TransformDirection(hit.rigidbody.centerOfMass) + hit.rigidbody.transform.position;
			anchor = springJoint.transform.InverseTransformPoint(anchor);
			springJoint.anchor = anchor;
		} else {
			springJoint.anchor = Vector3.zero;
		}
		
		springJoint.spring = spring;
		springJoint.damper = damper;
		springJoint.maxDistance = distance;
		springJoint.connectedBody = hit.rigidbody;
		
		// hit.distance is passed so the holder keeps the grab's depth along the mouse ray during
		// the drag.
		StartCoroutine ("DragObject", hit.distance);
	}
	
	IEnumerator DragObject (float distance) 
	{
		// The body's own drag values are saved here so both release paths can restore them after
		// the heavier drag set below.
		float oldDrag = springJoint.connectedBody.drag;

		float oldAngularDrag = springJoint.connectedBody.angularDrag;

		springJoint.connectedBody.drag = drag;

		springJoint.connectedBody.angularDrag = angularDrag;

		// This overrides the damper set in Update, so the spring pulls undamped while dragging.
		springJoint.damper = 0f;
		
		springJoint.axis = new Vector3(0.0f, 0.0f, 0.0f);
		
		while (Input.GetMouseButton(0)) {

			// Translate the ray to a point in the 3D Virtual World
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

			springJoint.transform.position = ray.GetPoint(distance);

			// Yields once per frame until the button is released.
			yield return null;

		}

		if(springJoint.connectedBody && springJoint.connectedBody.transform.tag!= "UFO")
		{
			springJoint.connectedBody.transform.GetChild(0).renderer.enabled = false;
		}

		//upon release
		if(springJoint.connectedBody)
		{

			Logger.Instance.ObjectReleased(springJoint.connectedBody.gameObject);

			if(springJoint.connectedBody.tag=="Blocks" || springJoint.connectedBody.tag == "Tower")
			{
				springJoint.connectedBody.GetComponent<BlockCollision>().Drop();
			}

			else if(springJoint.connectedBody.transform.tag == "UFO")
			{
				springJoint.connectedBody.GetComponent<UFOCollision>().Drop();
			}

			bool drop = true;

			//add sound
			springJoint.connectedBody.gameObject.audio.clip = releaseSound;
			try{
				if(GameObject.Find("MusicManager").GetComponent<MusicBehaviour>().sound == true)
				{
					//only play the sound fx when the music is on
					springJoint.connectedBody.gameObject.audio.Play();
				}
			}
			catch(System.NullReferenceException){
				print ("ignore sound state ");
			}
			//end sound

			Vector3 pos = Input.mousePosition;

			// The release test uses Input.mousePosition, whose y axis starts at the bottom. It
			// matches the left 80% of the width and the top 20% of the height. Example at
			// 1000x800: x < 800 and y > 640.
			if(pos.x < Screen.width * 4 /5 && pos.y > Screen.height * 4/ 5)
			{
				if(springJoint.connectedBody.tag == "Blocks" || springJoint.connectedBody.tag == "Tower")
				{
					// Setting drop to false skips the drop branch below. The block is handed back
					// to the inventory with its physics restored and the joint cleared.
					drop = false;
					springJoint.connectedBody.drag = oldDrag;
					
					springJoint.connectedBody.angularDrag = oldAngularDrag;
					
					springJoint.connectedBody.mass = heavyMass;
					
					newInv.ChangeNumber(springJoint.connectedBody.gameObject, drop, springJoint.connectedBody.gameObject.tag);
					
					// If the object has a rotation component, destroy the component, because once the horizontal position gets confirmed, no rotation is needed
					Destroy(springJoint.connectedBody.gameObject.GetComponent ("Rotate"));
					Logger.Instance.ObjectReturnedToInventory(springJoint.connectedBody.gameObject);

					springJoint.connectedBody = null;

					isDragging = false;
					
				}
			}
			
			// A dropped object keeps Z position and X/Y rotation frozen, so afterwards it can only
			// move and spin in the 2D plane.
			if(drop)
			{
				isDragging = false;

				springJoint.connectedBody.mass = heavyMass;

				springJoint.connectedBody.drag = oldDrag;
				
				springJoint.connectedBody.angularDrag = oldAngularDrag;

				springJoint.connectedBody.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;

				// If the object has a rotation component, destroy the component, because once the horizontal position gets confirmed, no rotation is needed
				Destroy(springJoint.connectedBody.gameObject.GetComponent ("Rotate"));

				//Set object attached ground
				if(springJoint.connectedBody.gameObject.tag != "UFO")
				{
					// Every non-UFO object dropped in the scene is marked as Tower through
					// BlockCollision.
					springJoint.connectedBody.gameObject.GetComponent<BlockCollision>().changeStatus("Tower");
				}
				
				springJoint.connectedBody = null;
			}

		}
	}
}

/*
 * Tracks whether a block rests on the ground object or on Tower-tagged objects, plays a one-shot
 * collision sound, and reports each collision to the Logger singleton. Drop stores the block's
 * position so the next collision can print the fall as a "place" or a "drop" by distance. Each
 * collision also makes the World's CenterOfMassInGame recompute and logs the new centre of mass
 * and total mass.
 */
using UnityEngine;

public class BlockCollision : MonoBehaviour {
	public bool playSound = true;		// will keep a sound from being played multiple times
	public bool DataCollection = false;
	public bool isTouchingGround = false;
	// AUDIO
	public AudioClip collisionSound;
	
	// logger
	public bool collisionAfterDrag = false;
	private Vector3 position;
	/// <summary>
	/// Fall distance threshold in world units: a block dropped at y=3 that lands at y=2.4 has
	/// fallen 0.6, which is under 1, so it prints "place".
	/// </summary>
	private static int DIST = 1;
	
	// Drag prematurely
	public bool placed = false;
	
	void Start () {
		Logger.Instance.AddLoggableObject(gameObject);
	}
	
	private void addBlock() {
		try {
			GameObject.Find("World").GetComponent<Drag>().addListener(gameObject);	
		}
		catch (System.NullReferenceException) {
		}
	}
	
	void OnCollisionEnter (Collision collision) {

		// is dragging or dropped?
		if (collision.transform.name.Equals("Ground") ||
			collision.transform.tag.Equals("Tower")) {
			// Contact with Ground or any Tower-tagged object marks the block as placed, but only
			// Ground sets isTouchingGround.
			placed = true;
			if (collision.transform.name.Equals("Ground") ) {
				isTouchingGround = true;
			}
		}
		// Sound Detection
		try {
        // failed to handle error so i ignore the sound states
            if (GameObject.Find("MusicManager").GetComponent<MusicBehaviour>().sound
                && playSound
                && gameObject.GetComponent("AudioSource") != null)
            {
                // Runs only if the MusicBehaviour sound flag is on, playSound is still set and an
                // AudioSource exists; clearing playSound limits this to the first such collision.
                // A missing MusicManager throws NullReferenceException, which is caught and skips
                // the sound.
                audio.clip = collisionSound;
                audio.volume = 50;
                audio.Play();
                playSound = false;
            }
        }
        catch (System.NullReferenceException)
        {
        	print("ignore sound state ");
        }
		
		// Logger
		// only works within threshold
		if (collisionAfterDrag) {
			// The flag is cleared first so that only the first collision after Drop is classified;
			// later bounces are not.
			collisionAfterDrag = false;
			float falldist = (position - gameObject.transform.position).magnitude;
			if (falldist < DIST) {
				print("place " + falldist);
			} else {
				print("drop " + falldist);
			}
		}
		
		// calculate center of mass
		if (GameObject.Find("World").GetComponent<CenterOfMassInGame>() != null) {
			CenterOfMassInGame com = GameObject.Find("World").GetComponent<CenterOfMassInGame>();
			com.GetCenterOfMass();
			Logger.Instance.CenterOfMassChanged(com.MassCenter, com.SumOfMass);
		}
		
		Logger.Instance.ObjectCollision(this.gameObject, collision.gameObject);

	}
	
	void OnCollisionExit (Collision collision) {
		if (collision.transform.name.Equals("Ground") ||
			collision.transform.tag.Equals("Tower")) {
			placed = false;
			isTouchingGround = false;
		}
	}
	
	public void changeStatus(string status) {
		gameObject.tag = status;
	}
	
	public void Drop() {
		// Arms the place/drop check and records the start point for the fall distance measured in
		// OnCollisionEnter.
		collisionAfterDrag = true;
		position = gameObject.transform.position;
	}
	
	public void ReportState(object message, System.EventArgs args) {
		print("report myself " + this.name);
	}
	
}

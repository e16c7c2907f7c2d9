using UnityEngine;

/// <summary>
/// Plays a hit sound, logs collisions with blocks, and tracks whether the UFO currently touches
/// anything through overlap.
/// </summary>
public class UFOCollision : MonoBehaviour {

	public bool DataCollection;

	
	public bool overlap = false;

	public AudioClip sound;
	public float soundVolume = 2;
	
	private AudioSource source;


	// Use this for initialization
	private void Start () 
	{
		AddSound();
	}
	
	private int touchCount = 0;
	// Update is called once per frame
	private void Update () 
	{
		// special case for counter-falling UFO with no collision, it will stop rotating when the angle is too big
		Vector3 angle = transform.rotation.eulerAngles;
		// An angle between 92 and 300 degrees means the UFO has tipped past vertical, so its
		// animation is stopped.
		if((angle.z < 300.0f) && (angle.z > 92.0f))
		{
			transform.animation.Stop();
		}
	}

	
	// Called when this object touches other object (not triggered)
	private void OnCollisionEnter(Collision col)
	{	
		// do not suppress this statement by "if ..."
		PlaySound();

		// Contacts with children of a Stable object raise the count, and OnCollisionExit lowers it
		// for them again.
		if(col.transform.parent != null && col.transform.parent.tag.Equals("Stable")){
			touchCount ++;
			overlap = true;
		}

		if(col.transform.tag == "Blocks" || col.transform.tag == "Tower")
		{
			touchCount ++;
			overlap = true;

			Logger.Instance.ObjectCollision (gameObject, col.gameObject);
		}
	}

	// Called when this object collides with other object (not triggered)
	private void OnCollisionExit(Collision col)
	{
		if(col.transform.parent != null && col.transform.parent.tag.Equals("Stable")){
			touchCount --;
			if(touchCount == 0){
				overlap = false;
			}
		}

		if(col.transform.tag == "Blocks" || col.transform.tag == "Tower")
		{
			// overlap clears only when every counted contact has ended.
			touchCount --;
			if(touchCount == 0){
				overlap = false;
			}
			
		}
	}
	
	
	// add sound component
	private void AddSound()
	{
		source = gameObject.AddComponent<AudioSource>();
	}
	
	// sound play function
	private void PlaySound()
	{		
		try
		{
			// A missing MusicManager throws NullReferenceException, caught below so the collision
			// still gets handled.
			if(GameObject.Find("MusicManager").GetComponent<MusicBehaviour>().sound == true && 
			   sound)
			{
				source.clip = sound;
				source.volume = soundVolume;
				source.Play();
			}
		
		}
		catch (System.NullReferenceException)
		{
			print("ignore background music");
		}
	}



	public void Drop(){

	}

}

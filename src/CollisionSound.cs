/*
 * Loads a drop clip into the object's AudioSource, plays it on the first collision while sound is
 * enabled, then removes this component.
 */
using UnityEngine;

public class CollisionSound : MonoBehaviour {

	private AudioClip dropSound;
	// Use this for initialization
	void Start () {
		dropSound = Resources.Load("_Sounds/sfx_drop") as AudioClip;
		audio.clip = dropSound;
	}
	
	void OnCollisionEnter() {
		if (GameObject.Find("MusicManager").GetComponent<MusicBehaviour>().sound)
		{
			audio.Play();
			Destroy(gameObject.GetComponent("CollisionSound"));
		}
	}
}

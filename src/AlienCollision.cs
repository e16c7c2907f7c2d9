/*
 * Reacts to contact with this object. On first contact it reports a hit to the MyAnimationMrg on
 * World and plays a one-shot hit clip and a looping force-field clip. While contact lasts it shows
 * the ForceField child, and on separation it hides it and stops the loop. Start must run first,
 * since it creates both audio sources and loads the clips.
 */
using UnityEngine;

public class AlienCollision : MonoBehaviour
{

    private MyAnimationMrg animaMrg;
    private AudioSource source1;
    private AudioSource source2;
    AudioClip[] sounds = new AudioClip[2];
    public float soundVolume = 2.0f;

    // Use this for initialization
    void Start()
    {
        animaMrg = GameObject.Find("World").GetComponent<MyAnimationMrg>();
        transform.FindChild("ForceField").gameObject.active = false;
        AddSound();
        sounds[0] = (AudioClip)Resources.Load("Sounds/sfx_alienHit");
        sounds[1] = (AudioClip)Resources.Load("Sounds/sfx_forcefield");
    }

    void OnCollisionEnter(Collision collision)
    {
        animaMrg.AlienHit();
        PlaySound(1);
        PlaySound(2);
    }

    void OnCollisionStay(Collision collisionInfo)
    {
        transform.FindChild("ForceField").gameObject.active = true;
    }

    void OnCollisionExit(Collision collisionInfo)
    {
        transform.FindChild("ForceField").gameObject.active = false;
		StopSound(2);
    }

    void AddSound()
    {
        source1 = gameObject.AddComponent<AudioSource>(); // alien hit sound
        source2 = gameObject.AddComponent<AudioSource>(); // ball force field
    }

    /// <summary>
    /// Index 1 plays sounds[0] on source1, and 2 plays sounds[1] on source2 set to loop. Nothing
    /// plays while the MusicBehaviour sound flag is off, and a null reference on the way is caught
    /// and logged.
    /// </summary>
    void PlaySound(int i)
    {
		try{
	        if (GameObject.Find("MusicManager").GetComponent<MusicBehaviour>().sound)
	            if (sounds != null)
	            {
	                if (i == 1)
	                {
	                    source1.clip = sounds[0];
	                    source1.volume = soundVolume;
	                    source1.Play();
	                }
	
	                if (i == 2)
	                {
	                    source2.clip = sounds[1];
	                    source2.volume = soundVolume;
	                    source2.Play();
	                    source2.loop = true;
	                }
	
	            }
		} catch(System.NullReferenceException){
			print ("ignore sound state ");
		}
			
	}

    /// <summary>
    /// Stops without checking the sound flag, so the loop ends even if sound was switched off
    /// mid-contact.
    /// </summary>
    void StopSound(int i)
    {
        if (sounds != null)
        {
            if (i == 1)
            {
                source1.Stop();
            }
            if (i == 2)
            {
                source2.Stop();
            }
        }
    }

}

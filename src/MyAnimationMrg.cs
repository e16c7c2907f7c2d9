/*
 * Drives the alien and UFO visuals: while the goal status is NONE the alien switches between idle
 * and "saveme" with random help sounds, and the public methods play the win, lose, charging, beam
 * and fade effects for other callers. Start caches the scene objects, picks the alien texture by
 * level, resets the alpha of the two assigned materials, and loads the UFO's active material and
 * the sound clips. Coroutines finish the timed parts of these sequences. Help sounds and the
 * charging sound use separate AudioSources so the charging sound can be stopped alone.
 */
using UnityEngine;
using System.Collections;

public class MyAnimationMrg : MonoBehaviour {
	private GameObject alien;
	private GameObject ufo;
	public Material switchMaterial;
	public Material UFOBeamMaterial;
	private Material[] ufoMaterial;
	private Material orginalMaterial;
	private float orginalAlph = 0.6f;
	private float growAlph = 0.6f;
	/// <summary>
	/// Zero means no beam is running; UFOSendOutBeam uses this to start the reset coroutine only
	/// once per beam.
	/// </summary>
	private float beamAlph = 0f;
	private float timer = 0;
	private bool stop = false;
	
	private Goal goal;
	
	private AudioSource source;
	private AudioSource otherSource;
	private AudioClip[] sounds = new AudioClip[5];
	private float randomTime = 2.0f;	
	public float soundVolume=0.3f;
	
	// Use this for initialization
	void Start () {
		alien = GameObject.Find("Goal").transform.FindChild("Alien").gameObject;
		alien.animation.Play("saveme");
		ufo = GameObject.Find("UFO");

		// The build index mod 7 picks the texture; index 9 gives 2 and loads "Textures/Alien_2",
		// while both tutorial scenes use 0.
		int level = Application.loadedLevel % 7;
		
		if (Application.loadedLevelName == "s_tutorial_pc" || Application.loadedLevelName == "s_tutorial_tablet"  )
		{
			level = 0;
		}
			
		alien.transform.FindChild("Alien").renderer.material.mainTexture= (Texture2D) Resources.Load("Textures/Alien_"+(level));
		
		if (switchMaterial != null)
		{
			// Start sets the fade material back to alpha 0.6 and makes the beam invisible, so each
			// load begins from the same look.
			switchMaterial.color = new Color(switchMaterial.color.r, switchMaterial.color.g, switchMaterial.color.b, orginalAlph);
			growAlph = switchMaterial.color.a;
		}
		
		if (UFOBeamMaterial != null)
		{
			UFOBeamMaterial.color = new Color(UFOBeamMaterial.color.r, UFOBeamMaterial.color.g, UFOBeamMaterial.color.b, 0f);
		}
		// Cached so AlienTurnBack can restore the alien after the fade material is swapped in.
		orginalMaterial = alien.transform.FindChild("Alien").renderer.material;
		
		goal = GameObject.Find("Goal").GetComponent<Goal>();
		
		ufoMaterial = new Material[2];
		// Slot 0 holds the active UFO material and slot 1 the body's starting material; UFOactive
		// switches between them.
		ufoMaterial[0] = (Material)Resources.Load("Materials/UFO_active");
		ufoMaterial[1] = ufo.transform.FindChild("bUFOcore/bUFObody").renderer.material;
		
		AddSound();
			
		// Loads the four help clips into slots 0 to 3; slot 4 holds the charging clip used by
		// UFOChargingAnim.
		for (int i=0; i<4; i++)
		{
			sounds[i] = (AudioClip) Resources.Load("Sounds/sfx_alienHelpMe0" + (i + 1));
		}
		
		sounds[4] = (AudioClip) Resources.Load("Sounds/sfx_charging");
	}
	
	// Update is called once per frame
	void Update () {
		// The alien's idle cycle runs only while the goal is undecided.
		if (goal.GetGoalStatus()!=GoalStatus.NONE) return;
						
		AlienSaveMe();
	}
	
	public void WinningAnim()
	{
		UFOactive(true);
		StartCoroutine(WaitAndDo(1.5f));
	}
	
	public void LosingAnim()
	{
		alien.animation.Play("sad", PlayMode.StopAll);
	}
	
	public void UFOChargingAnim()
	{
		ufo.animation.Play("rotating", PlayMode.StopAll);
		ufo.transform.FindChild("bUFOcore/bUFObody/UFO_lights").GetComponent<AnimatedTextureUV>().enabledAnim = true;
		PlayOtherSound(sounds[4]);
	}
	
	public void UFOIdleAnim()
	{
		ufo.animation.Stop();
		StopOtherSound();
		ufo.transform.FindChild("bUFOcore/bUFObody/UFO_lights").GetComponent<AnimatedTextureUV>().enabledAnim = false;
	}
	
	public void UFOactive(bool flag)
	{
		if (flag)
		{
			ufo.transform.FindChild("bUFOcore/bUFObody").renderer.material = ufoMaterial[0];
			ufo.transform.FindChild("bUFOcore/bUFObody/UFO_lights").GetComponent<AnimatedTextureUV>().SetOffsetToBottom();
		}
		
		if (!flag)
		{
			ufo.transform.FindChild("bUFOcore/bUFObody").renderer.material = ufoMaterial[1];
		}
	}
	
	public void AlienSaveMe()
	{
		timer += Time.deltaTime;
		
		// The first switch comes after 2 seconds; later intervals come from the integer
		// Random.Range(6,9), so they are 6, 7 or 8 seconds.
		if (timer > randomTime)
		{
			if (stop)
			{
				alien.animation.Play("idle", PlayMode.StopAll);
				stop = false;
			}
			else
			{
				alien.animation.Play("saveme", PlayMode.StopAll);
				stop = true;
				// A help sound can play only when "saveme" starts, not on the switch back to idle.
				RandomHelpSounds();
			}
			timer = 0;
			randomTime = Random.Range(6,9);
		}
	}
	
	public void AlienHit()
	{
		alien.animation.Play("don'thitme!");
	}
	
	public void UFOSendOutBeam(float time)
	{
		// The first call of a beam starts a coroutine that clears the beam after time seconds and
		// sets beamAlph back to 0.
		if (beamAlph == 0)
		{
			StartCoroutine(BeamAlphChangeBack(time));
		}
		
		// Each call adds deltaTime/time, so calling every frame for time seconds brings the alpha
		// to about 1; with time 2 and frames of 0.02 s that is 0.01 per frame over 100 frames.
		float add = (1.0f/(time/Time.deltaTime));
		
		beamAlph += add;
		
		Color newColor = new Color(UFOBeamMaterial.color.r, UFOBeamMaterial.color.g, UFOBeamMaterial.color.b, beamAlph);
		UFOBeamMaterial.SetColor("_Color", newColor);
	}
	
	public void AlienDisappear(float time)
	{
		if (switchMaterial == null)
			return;
		
		alien.animation.Play("happy", PlayMode.StopAll);
		
		StartCoroutine(Materialize(time));		
	}
	
	public void AlienTurnBack()
	{
		alien.transform.FindChild("Alien").renderer.material = orginalMaterial;
		alien.animation.Play("idle", PlayMode.StopAll);
		if (GameObject.Find("Alien_helmet") != null) GameObject.Find("Alien_helmet").renderer.enabled = false;
		
		if (switchMaterial != null)
		{
			switchMaterial.color = new Color(switchMaterial.color.r, switchMaterial.color.g, switchMaterial.color.b, orginalAlph);
		}
		
		// Restores the fade alpha so a later AlienDisappear starts from the full value.
		growAlph = orginalAlph;
		
	}
	
	IEnumerator Materialize(float waitTime) 
	{
		// Each call lowers the alpha once by orginalAlph*deltaTime/3, which is 0.004 at 0.02 s
		// frames, so the fade comes from repeated calls, each starting its own coroutine.
		float add = orginalAlph/(3.0f/Time.deltaTime);
		growAlph -= add;
		Color newColor = new Color(switchMaterial.color.r, switchMaterial.color.g, switchMaterial.color.b, growAlph);
		switchMaterial.SetColor("_Color", newColor);
		
		alien.transform.FindChild("Alien").renderer.material = switchMaterial;
        	yield return new WaitForSeconds(waitTime);
		// The helmet is hidden only after the wait.
		if (GameObject.Find("Alien_helmet") != null) GameObject.Find("Alien_helmet").renderer.enabled = false;
	}
	
	IEnumerator BeamAlphChangeBack(float waitTime) 
	{
		ufo.animation.Play("hover", PlayMode.StopAll);
		yield return new WaitForSeconds(waitTime);
		Color newColor = new Color(UFOBeamMaterial.color.r, UFOBeamMaterial.color.g, UFOBeamMaterial.color.b, 0f);
		UFOBeamMaterial.SetColor("_Color", newColor);
		beamAlph = 0f;
		
		ufo.animation.Stop();
	}
	
	IEnumerator WaitAndDo(float waitTime) 
	{
		ufo.animation.Play("hover", PlayMode.StopAll);
		alien.animation.Play("happy", PlayMode.StopAll);
		yield return new WaitForSeconds(waitTime);
		// After 1.5 seconds the UFO takes off and the alien, helmet and force field are hidden.
		ufo.animation.Play("take off", PlayMode.StopAll);
		alien.transform.FindChild("Alien").renderer.enabled = false;
		if (GameObject.Find("Alien_helmet") != null) GameObject.Find("Alien_helmet").renderer.enabled = false;
		if (GameObject.Find("ForceField") != null) GameObject.Find("ForceField").renderer.enabled = false;
	}
	
	private void AddSound() 
	{
		source = gameObject.AddComponent<AudioSource>();
		// The second source carries the charging sound, so StopOtherSound can end it without
		// cutting off a help sound.
		otherSource = gameObject.AddComponent<AudioSource>();
	}
	
	private void PlaySound(AudioClip sound) 
	{
		try {
            // failed to handle error so i ignore the sound states
            if (GameObject.Find("MusicManager").GetComponent<MusicBehaviour>().sound
                && sound)
            {
                source.clip = sound;
                source.volume = soundVolume;
                source.Play();
            }
        }
        catch (System.NullReferenceException)
        {
            print("ignore sound state ");
        }	
	}
	
	private void PlayOtherSound(AudioClip sound) 
	{
		try {
        // failed to handle error so i ignore the sound states
       	 	if (GameObject.Find("MusicManager").GetComponent<MusicBehaviour>().sound
            	    && sound)
        	{
        	    otherSource.clip = sound;
        	    otherSource.volume = 4.0f;
        	    otherSource.Play();
        	}
    	}
	    catch (System.NullReferenceException)
	    {
	        print("ignore sound state");
	    }
	}
	
	private void StopOtherSound() 
	{
		otherSource.Stop();
	}
	
	private void RandomHelpSounds() 
	{
		// The integer Range returns 0 to 7 and only 0 to 3 play a clip, so about half of the
		// "saveme" starts are silent.
		int a = Random.Range(0,8);

		if (a < 4)
		{
			PlaySound(sounds[a]);
		}
	}
}

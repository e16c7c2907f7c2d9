/*
 * Turns a trigger volume into a checkpoint that charges once a Light-tagged collider has stayed
 * inside it for over half a second, while nothing is dragged and the goal status is NONE. Charging
 * plays a sound, shrinks the particles, logs activation and shows the touching light point. When
 * the last Light collider leaves, touchCount reaches zero and these effects are reversed. The
 * public methods spawn, move or remove a lightning bolt child aimed at the UFO and recolour the
 * particles for other callers.
 */
using UnityEngine;


public class CheckPointTrigger : MonoBehaviour {
	
	private Goal goal;
	private Drag drag;
	
	public AudioClip sound;	
	private AudioSource source;
	private AudioSource otherSource;
	public float soundVolume=2;
	
	public bool charged = false;
	
	private int touchCount = 0;
	private bool touch = false;
	private float timer = 0;
	
	public GameObject lighntingBolt;
	private Transform lighntingTarget;
	private GameObject closestLightOnBlock;
	private GameObject lightPoint;
	
	// Use this for initialization
	void Start () {
		goal = GameObject.Find("Goal").GetComponent<Goal>();
		drag = GameObject.Find("World").GetComponent<Drag>();
		AddSound();

		lighntingTarget = GameObject.Find("UFO").transform;
	}
	
	void OnTriggerStay(Collider obj) 
	{
		// Any drag in progress resets the timer, so the half second must build up with no
		// dragging.
		if (drag.isDragging) {
			timer = 0;
			return;
		}
		if (obj.tag != "Light") {
			return;
		}
		touch = true;
		
		// Time builds up only while uncharged and the goal is undecided; at 60 fps about 31 frames
		// of 1/60 s are needed to pass 0.5.
		if (goal.GetGoalStatus()==GoalStatus.NONE && !charged)
		{
			timer += Time.deltaTime;
		}
				
		if (timer > 0.5f)
		{
			// Resetting the timer and setting charged stops further build-up, so the charge
			// actions run once per charge.
			timer = 0f;
			charged = true;
            PlaySound();
		    CheckPointCharged ();
		    Logger.Instance.CheckpointActivated(this.gameObject);
		    // The Light object is kept as lightPoint, which ChargeUFO and UpdateZipStartPosition
		    // use as the bolt origin.
		    LightUpPoints(obj.gameObject);
		}
	
	}
	void OnGUI() {
		GUIStyle myStyle = new GUIStyle();
		myStyle.normal.textColor = Color.gray;
		
		if (!charged) {
			if (timer > 0 ) {
			}
		}
	}
	void OnTriggerEnter(Collider col) {
		if (col.tag == "Light") {
			touchCount ++;
		}
			
	}
	
	void OnTriggerExit(Collider col) {
		
		if (col.tag == "Light") {
			touchCount --;
		}
		// If two Light colliders overlap (count 2) and one leaves, the count is 1 and the
		// checkpoint stays charged; only when the second leaves does it uncharge.
		if (touchCount == 0) {
			touch = false;
		}
		else {
			touch = true;
		}
		
		if (!touch)
		{
			timer = 0f;
			// Deactivation is logged only for a charged checkpoint, but the visual reset below
			// runs on every exit that leaves no Light inside.
			if (charged) {
				Logger.Instance.CheckpointDeactivated(this.gameObject);
			}
			charged = false;
			CheckPointUncharged ();
			UnchargeUFO ();
			LightOffPoints();
		}
	}
	
	private void CheckPointUncharged () {
		// Large particles mark an uncharged checkpoint; CheckPointCharged shrinks them to almost
		// nothing.
		gameObject.particleEmitter.minSize = 0.6f;
		gameObject.particleEmitter.maxSize = 0.6f;
	}
	
	private void CheckPointCharged () {
		gameObject.particleEmitter.minSize = 0.0001f;
		gameObject.particleEmitter.maxSize = 0.0001f;
	}
	// all these colors need to have an alpha equal to 0.5 in order to look good
	public void MissingCheckPointEffect() {
		ParticleAnimator particleAnimator = GetComponent<ParticleAnimator>();
		Color[] particleColors = particleAnimator.colorAnimation;
		// Overwrites the first five colour keys, so the animator needs at least five, and then
		// assigns the array back so the animator uses the new colours.
		particleColors[0] = new Color(1f,0.654902f,0.654902f,0.5f) ;
		particleColors[1] = new Color(1f,0.654902f,0.654902f,0.5f) ;
		particleColors[2] = new Color(1f,0.654902f,0.654902f,0.5f) ;
		particleColors[3] = new Color(1f,0.654902f,0.654902f,0.5f) ;
		particleColors[4] = new Color(1f,0.654902f,0.654902f,0.5f) ;
		particleAnimator.colorAnimation = particleColors;
	}
	
	public void ResetCheckPointColor() {
		ParticleAnimator particleAnimator = GetComponent<ParticleAnimator>();
		Color[] particleColors = particleAnimator.colorAnimation;
		particleColors[0] = new Color(0.2745098f,1f,0.3529412f,0.03921569f) ;
		particleColors[1] = new Color(0.2666667f,0.9490196f,0.8666667f,0.7058824f) ;
		particleColors[2] = new Color(0.2980392f,0.5176471f,0.8352941f,1f) ;
		particleColors[3] = new Color(0.2235294f,0.5882353f,0.9019608f,0.7058824f) ;
		particleColors[4] = new Color(0.5490196f,0.1490196f,1f,0.03921569f) ;
		particleAnimator.colorAnimation = particleColors;
	}

	public void ChargeUFO() {
		// "LightningBolt(Clone)" is the name Instantiate gives a copy of the prefab, so this check
		// stops repeated calls from stacking bolts.
		if (lighntingBolt != null && 
			transform.FindChild("LightningBolt(Clone)") == null) {
			
		// The target is set on the prefab before cloning, so the new bolt aims at the UFO.
		lighntingBolt.GetComponent<LightningBolt>().target = lighntingTarget;
		GameObject bolt;
		if (lightPoint != null) {
			// try to make it comes from the lightPoint
			bolt = (GameObject) Instantiate(lighntingBolt,lightPoint.transform.position,Quaternion.identity);
		} else {
			bolt = (GameObject) Instantiate(lighntingBolt,transform.position,Quaternion.identity);
		}
		
		// Parenting the bolt under this checkpoint lets UnchargeUFO and UpdateZipStartPosition
		// find it by name.
		bolt.transform.parent = transform;
		}
	}
	
	public void UnchargeUFO() {
		if (transform.FindChild("LightningBolt(Clone)") != null) {
			Destroy(transform.FindChild("LightningBolt(Clone)").gameObject);
		}
	}
	
	public void UpdateZipStartPosition () {
		if (transform.FindChild("LightningBolt(Clone)") != null) {
			// Moves the bolt's start to the light point recorded when the checkpoint charged.
			transform.FindChild("LightningBolt(Clone)").position = lightPoint.transform.position;
		}
	}
	
	private void LightUpBlocks(GameObject obj) 
	{
		if (obj == null)
			return;
		
		float distance = 100;
		Vector3 pos = new Vector3(0,0,0);
		
		if(obj.transform.GetChildCount()>0){
			foreach (Transform child in obj.transform) 
			{
				pos = child.position-transform.position;
				if (pos.magnitude < distance)
				{
					distance = pos.magnitude;
					closestLightOnBlock = child.gameObject;
				}
			}
		}
		closestLightOnBlock.renderer.enabled = true;
	}
	
	private void LightOffBlocks() 
	{
		if (closestLightOnBlock == null)
			return;
		
		closestLightOnBlock.renderer.enabled = false;
	}
	
	private void LightUpPoints(GameObject point) {
		lightPoint = point;
		point.renderer.enabled = true;
	}
	
	private void LightOffPoints () {
		if (lightPoint != null) {
			lightPoint.renderer.enabled = false;
			lightPoint = null;
		}
	}
	
	private void AddSound() 
	{
		// This AudioSource, added once at Start, is reused by each PlaySound call.
		source = gameObject.AddComponent<AudioSource>();
	}
	
	private void PlaySound() 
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
}

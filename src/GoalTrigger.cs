/*
 * Trigger volume at the goal that decides win or loss from the UFO. While a UFO collider stays
 * inside, is not being dragged, overlaps according to UFOCollision and tilts less than 45°, a
 * charge timer grows. In shake mode, 2 s of charge with all checkpoints reached starts an
 * earthquake and disables dragging. Update then judges tilt and distance once the shake has run 5
 * s. Without shake mode, 3 s of charge wins directly. Enter and exit keep a count of UFO colliders
 * so the charge resets when all have left.
 */
using UnityEngine;

public class GoalTrigger : MonoBehaviour {
	private Goal goal;
	private Drag drag;
	private MyAnimationMrg animMrg;
	private CheckPointList checkPointlist;
	private AudioSource source;
    /// <summary>
    /// Index 0 is the win sound and index 1 is the losing sound.
    /// </summary>
    private AudioClip[] sounds = new AudioClip[2];
    public float soundVolume = 2.0f;
	public bool charged = false;
	/// <summary>
	/// Counts UFO-tagged colliders inside the trigger; OnTriggerExit derives touch from it.
	/// </summary>
	private int touchCount = 0;
	public bool touch = false;
	private float timer = 0f;
	private GameObject ufo;
	private float shakeTimer = 0f;
	private bool startShake = false;
	private GUIInGame gui;
    public bool shakeMode = true;

	// Use this for initialization
	void Start () {
		goal = GameObject.Find("Goal").GetComponent<Goal>();
		drag = GameObject.Find("World").GetComponent<Drag>();
		if (GameObject.Find("CheckPointList") != null){
			checkPointlist = GameObject.Find("CheckPointList").GetComponent<CheckPointList>();
		} else {
			Debug.LogWarning("GoalTrigger : No check point list can be found in this level.");
		}

		animMrg = GameObject.Find("World").GetComponent<MyAnimationMrg>();
		
		//sound
		AddSound();
		sounds[0] = (AudioClip) Resources.Load("Sounds/sfx_win");
        sounds[1] = (AudioClip) Resources.Load("Sounds/sfx_alienSad");

		ufo = GameObject.Find("UFO");

		gui = GameObject.Find("GUIInGame").GetComponent<GUIInGame>();
	}
	
	// Update is called once per frame
	void Update () {
		if (startShake) { // earthquake part
			if (goal.GetGoalStatus() == GoalStatus.NONE) {
				shakeTimer += Time.deltaTime;
				// During the first 3 s of shaking, the checkpoint zip start positions are
				// refreshed every frame.
				if (shakeTimer < 3f){
					if (checkPointlist != null){
						checkPointlist.UpdateAllZipStartPositions();
					}
				}
				if (shakeTimer > 5f) {
					// A z angle strictly between 45 and 315 means the UFO leans more than 45°
					// either way. For example, 90 loses and 330 passes.
					if ((ufo.transform.rotation.eulerAngles.z) < 315 && (ufo.transform.eulerAngles.z) > 45 ){
						goal.SetGoal(2);
						animMrg.LosingAnim();
						PlaySound(sounds[1]);
						Logger.Instance.EndState(false);
						return;
					} 
					if (WinByDistance(transform.position)){
						goal.SetGoal(1);
						Logger.Instance.EndState(true);
						animMrg.WinningAnim();
						PlaySound(sounds[0]);
						if (checkPointlist != null){
							checkPointlist.UnchargedEffect();
						}
					} else {
						goal.SetGoal(2);
						animMrg.LosingAnim();
						PlaySound(sounds[1]);
						Logger.Instance.EndState(false);
					}
				}
			}
		}
	}
	
	void OnTriggerStay(Collider obj){
		if (startShake){ //Earthquake part
			timer = 0;
			return;
		}
		// Any drag in progress cancels the charge.
		if (drag.isDragging == true){
			timer = 0;
			return;
		}

		if (obj.tag != "UFO"){
			return;
		}
		
		touch = true;

		// Colliders without UFOCollision skip this overlap check; those with it must report
		// overlap to keep charging.
		if (obj.gameObject.GetComponent<UFOCollision>() != null && !obj.gameObject.GetComponent<UFOCollision>().overlap){
			timer = 0;
			return;
		}
		
		if (obj.transform.rotation.eulerAngles.z < 315 && obj.transform.rotation.eulerAngles.z > 45){
			timer = 0;
			return;
		}

		if (goal.GetGoalStatus() == GoalStatus.NONE && charged == false)	{
			// timer == 0 marks a fresh charge, so the charging animation and checkpoint effects
			// start once per attempt.
			if (timer == 0){
				animMrg.UFOChargingAnim();
				if (checkPointlist != null){
					checkPointlist.CountReachingPoints();
					checkPointlist.ChargingEffect();
				}
			}
			 timer += Time.deltaTime;
		}

		if (timer > 2f && shakeMode){
			if (checkPointlist != null){
				checkPointlist.CountReachingPoints();
				// If not all checkpoints are reached, the charge starts over from zero.
				if (checkPointlist.reachAllCheckPoints == false){
					timer = 0f;
					return;
				}
			}

			timer = 0;
			charged = true;
			Earthquake();

		}

        if (timer > 3f && !shakeMode)
        {
			if (checkPointlist != null){
				checkPointlist.CountReachingPoints();
				if (checkPointlist.reachAllCheckPoints == false){
					timer = 0f;
					return;
				}
			}

			timer = 0;
			charged = true;
			goal.SetGoal(1);
			Logger.Instance.EndState(true);
            animMrg.WinningAnim();
            PlaySound(sounds[0]);
			
			if (checkPointlist != null){
				checkPointlist.UnchargedEffect();
			}
		} 
	}

	/// <summary>
	/// Returns false only when the UFO is both more than 3 units away and more than 1 unit below
	/// the goal. A UFO 5 units to the side at the same height still wins, because disY is 0.
	/// </summary>
	bool WinByDistance(Vector3 goalPosition){
		Vector3 dis = new Vector3(0, 0, 0);
		float disY = 0;
		dis = goalPosition - ufo.transform.position;
		disY = goalPosition.y - ufo.transform.position.y;
		if (dis.magnitude > 3 && disY > 1 ){
			return false;
		}
		return true;
	}

	void Earthquake(){
		GameObject.Find("Ground").GetComponent<ShakeTheGround>().SetStartShaking();
		GameObject.Find("World").GetComponent<Drag>().enabled = false;
		startShake = true;
	}
	
	void OnGUI() {
		GUIStyle text = new GUIStyle();
		text.normal.textColor = Color.gray;

		// The power-up meter animates only during a charge, and only when there is no checkpoint
		// list or all checkpoints are reached.
		if (charged == false && timer > 0f && (checkPointlist == null || checkPointlist.reachAllCheckPoints == true)){
			gui.AnimatePowerUpMeter(3f);
		}

		if (touch == false){
			gui.ResetPowerUpMeter();
		}
	}
	
	void OnTriggerEnter(Collider col){
		if (col.tag == "UFO"){
			touchCount += 1;
		}
	}
	
	void OnTriggerExit(Collider col){
		if (col.tag == "UFO"){
			touchCount -= 1;
		}
		
		// touch is recomputed on every exit, including exits by non-UFO colliders.
		if (touchCount == 0){
			touch = false;
		} else {
			touch = true;
		}
		if (touch == false) {
			timer = 0;
			charged = false;
			animMrg.UFOIdleAnim();
			
			if (checkPointlist != null){
				checkPointlist.UnchargedEffect();
			}
		}
	}
	
	void AddSound(){
		source = gameObject.AddComponent<AudioSource>();
	}

	void PlaySound(AudioClip sound){
		try{
            // A sound plays only when MusicManager has sound on and the clip is non-null. A
            // missing MusicManager throws and is caught below.
            if (GameObject.Find("MusicManager").GetComponent<MusicBehaviour>().sound == true && sound)
            {
                source.clip = sound;
				source.volume = soundVolume;
				source.Play();
			}
		}
		catch(System.NullReferenceException){
			print ("ignoresound state");
		}
	}
}

/*
 * Runs a minigame in which the player clicks one of two towers. The click starts the ground
 * shaking through ShakeTheGround, ends input and starts a countdown. One second after the shake
 * time, the UFO is dropped above the chosen tower's top. Two seconds later, the result is set and
 * the next level is requested. Hovering a tower grows one arrow mark and shrinks the other.
 * Collision logging stays suppressed from Start until this component is destroyed.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("FinalLogger/Test/TowerSelect")]
public class TowerSelect : MonoBehaviour , MiniGame {
	
	public bool DataCollection;
	private GUIInGame gui;
	private GameObject towerSeleted;
	public Texture aTexture;
	private Vector3 topPos = new Vector3(0,0,0);
	private GUIStyle myStyle = new GUIStyle();
	private GameObject ufo;
	
	/// <summary>
	/// Read through GetWin. It stays 0 until the countdown ends.
	/// </summary>
	public int win;	//0 is playing, 1 is win, 2 is lose
	
	/// <summary>
	/// Set by a click that selects a tower, and cleared once the result is decided.
	/// </summary>
	private bool startTakeOffCountDown;
	private bool endGame;
	private float timer;
	/// <summary>
	/// Ensures the UFO is dropped only once per countdown.
	/// </summary>
	private bool putDown;
	
	// marks
	GameObject marks;
	/// <summary>
	/// sizeMax moves within 1 to 1.5 and sizeMin within 0.5 to 1. Both start at 1, which is the
	/// resting scale of both arrows.
	/// </summary>
	private float scaleOffset;
	private float sizeMax = 1f;
	private float sizeMin = 1f;
	
	private AudioClip[] sounds = new AudioClip[2];
	public float soundVolume = 2f;
	private AudioSource source;
	
	private void Start()
	{
		Logger.Instance.SuppressCollisions = true;
		gui = GameObject.Find("GUIInGame").GetComponent<GUIInGame>();
		ufo = GameObject.Find("UFO_active");
		ufo.transform.rigidbody.isKinematic = true;
		ufo.animation.Play("hover_minigame", PlayMode.StopAll);
		
		myStyle.normal.background = null;
		
		marks = GameObject.Find("MarksMiniGame");
		
		AddSound();
		sounds[0] = (AudioClip)Resources.Load("Sounds/sfx_minigameCorrect");
		sounds[1] = (AudioClip)Resources.Load("Sounds/sfx_minigameWrong");
		
		// When LogData.flag is set, LoginDataSwitch is called once at start.
		if(LogData.flag){
			LogData.Instance.LoginDataSwitch();
		}
	}
	
	private void Update()
	{
		MouseOver();
		//mouse down to select the tower, read each frame so that no click is lost; not while paused
		if(Input.GetMouseButtonDown(0) && !endGame && Time.timeScale > 0){
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			Debug.DrawRay(ray.origin, ray.direction);
			RaycastHit hit;
			if(Physics.Raycast(ray,out hit,100))
			{
				// A hit on either the tower body or its top selects the object tagged TopTower1 or
				// TopTower2. Any other hit leaves Update for this frame.
				if(hit.transform.tag == "Tower1" || hit.transform.tag == "TopTower1")
				{	
					towerSeleted = GameObject.FindGameObjectWithTag("TopTower1");
				}
				else if(hit.transform.tag == "Tower2" || hit.transform.tag == "TopTower2")
				{
					towerSeleted = GameObject.FindGameObjectWithTag("TopTower2");
				}
				else return;
				
				// The top point is measured once here, before shaking. After that, UpdateTopX
				// tracks only x as the tower moves with the ground.
				TopPosition(towerSeleted.transform);
				Logger.Instance.ComparisonSelection(towerSeleted.transform.parent.tag);
				// This also sets endGame, which stops further clicks and stops MouseOver.
				UFOShakeGround();
				startTakeOffCountDown = true;
				timer = 0;
				
				//disable the  mark after choose one
				marks.transform.FindChild("questionMark_Minigame").gameObject.active = false;
				marks.transform.FindChild("Arrow_High/b_ArrowHigh").gameObject.active = false;
				marks.transform.FindChild("Arrow_Low/b_ArrowLow").gameObject.active = false;
			}
		}
		// countdown to take off
		if(startTakeOffCountDown){
			timer += Time.deltaTime;			
			UpdateTopX();
			// With a shake time of 1.5, for example, the UFO drops at 2.5 s and the result is
			// decided at 4.5 s.
			if(timer > GameObject.Find("Ground").GetComponent<ShakeTheGround>().shakeTime+1.0f  && !putDown){
				PutDownUFO();
				putDown = true;
			}
			
			if(timer > GameObject.Find("Ground").GetComponent<ShakeTheGround>().shakeTime+3.0f){
				timer = 0;
				startTakeOffCountDown = false;
				//1 is win
				if(ufo.GetComponent<UFOCollision>().overlap && towerSeleted.transform.parent.tag.Equals("Stable")){	
					win = 1;
				}
				else{	// 2 is lose
					win = 2;
				}
				gui.GetNextLevel();
			}
			
			// Because startTakeOffCountDown is cleared in the same frame that sets win, EndingGame
			// runs once.
			if(win == 1)	// if win
			{	//wait a moment and goto the next level
				EndingGame();
			}			
			if(win == 2)	// if lose
			{	//wait a moment and goto the next level
				EndingGame();
			}
			
		}
		
	}
	
	void OnDestroy()
	{
		Logger.Instance.SuppressCollisions = false;
	}
	
	//get the top's position of the tower
	private void TopPosition(Transform obj)
	{
		Mesh mesh = obj.GetComponent<MeshFilter>().mesh;
		// Adds half the mesh height, taken from its local bounds, to the object's y position.
		float extent = mesh.bounds.extents.y;
		float cornerY = obj.position.y + extent;
		topPos = new Vector3(obj.position.x, cornerY, 0);
		Debug.DrawLine(obj.position, topPos);
	}
	
	private void UpdateTopX()
	{
		topPos.x = towerSeleted.transform.position.x;
	}
	
	void PutDownUFO()
	{
		ufo.transform.rotation = Quaternion.identity;
		// The UFO is placed 4 units above the recorded top. Turning kinematic off lets physics
		// drop it onto the tower.
		ufo.transform.position = new Vector3(topPos.x,topPos.y+4,0);
		ufo.transform.rigidbody.isKinematic = false;
		ufo.animation.wrapMode = WrapMode.Once;
	}
	
	private void UFOShakeGround()
	{
			GameObject.Find("Ground").GetComponent<ShakeTheGround>().SetStartShaking();
			endGame = true;
	}
	
	private void EndingGame()
	{
		StartCoroutine(WaitAndDo(2.0f));
	}
	
	/// <summary>
	/// Plays the result sound, plus sparks on a loss, as soon as it starts, then waits waitTime
	/// seconds.
	/// </summary>
	IEnumerator WaitAndDo (float waitTime)
	{
		if(win ==1){
			PlaySound(sounds[0]);
		}
		
		if(win == 2){
			PlaySound(sounds[1]);
			ufo.transform.FindChild("Sparks").particleEmitter.enabled = true;
			ufo.transform.FindChild("Sparks/SparkSecondary").particleEmitter.enabled = true;
		}
		
		yield return new WaitForSeconds (waitTime);
	}
	
	// 0 is playing, 1 is win, 2 is lose
	public int GetWin ()
	{
		return win;
	}
	
	private void MouseOver()
	{
		if(endGame){
			return;
		}
		// Each full hover or un-hover takes 0.2 s. At a 0.02 s frame, the offset is 0.05, so
		// sizeMax goes from 1 to 1.5 in 10 frames.
		scaleOffset = 0.5f * Time.deltaTime / 0.2f;
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if(Physics.Raycast(ray,out hit,100)){
			if(hit.transform.tag != "Tower"){
				return;
			}
			// The bounce animations freeze while a tower is hovered.
			marks.transform.FindChild("Arrow_High").animation["bounce_High"].speed = 0;
			marks.transform.FindChild("Arrow_Low").animation["bounce_Low"].speed = 0;
			
			sizeMax += scaleOffset;
			sizeMin -= scaleOffset;
			if(sizeMax > 1.5f){
				sizeMax = 1.5f;
			}
			if(sizeMin < 0.5f){
				sizeMin = 0.5f;
			}
			
			// Hovering Tower01 grows the high arrow and shrinks the low one, and hides the low
			// arrow's inner object once it reaches 0.5. Tower02 does the reverse.
			if(hit.transform.parent.name =="Tower01"){

				marks.transform.FindChild("Arrow_High").localScale = new Vector3(sizeMax, sizeMax,1f);
				marks.transform.FindChild("Arrow_Low").localScale = new Vector3(sizeMin, sizeMin,1f);
			
				if(sizeMin == 0.5f){
					marks.transform.FindChild("Arrow_Low/b_ArrowLow").gameObject.active = false;
				}
			}						
			
			if(hit.transform.parent.name == "Tower02"){
				marks.transform.FindChild("Arrow_Low").localScale = new Vector3(sizeMax, sizeMax,1f);
				marks.transform.FindChild("Arrow_High").localScale = new Vector3(sizeMin, sizeMin,1f);
				
				if(sizeMin == 0.5f){
					marks.transform.FindChild("Arrow_High/b_ArrowHigh").gameObject.active = false;
				}
			}

			
		}else{
			// Both arrows are already at rest, so there is nothing to undo.
			if(sizeMax == 1f && sizeMin ==1f)
				return;
			
			sizeMax -= scaleOffset;
			sizeMin += scaleOffset;
			// Bounce resumes once either size is clamped back to 1.
			if(sizeMax < 1f){
				sizeMax = 1f;
				marks.transform.FindChild("Arrow_High").animation["bounce_High"].speed = 1;
				marks.transform.FindChild("Arrow_Low").animation["bounce_Low"].speed = 1;
			}
			if(sizeMin > 1f){
				sizeMin = 1f;
				marks.transform.FindChild("Arrow_High").animation["bounce_High"].speed = 1;
				marks.transform.FindChild("Arrow_Low").animation["bounce_Low"].speed = 1;
			}
			
			marks.transform.FindChild("Arrow_Low/b_ArrowLow").gameObject.active = true;
			marks.transform.FindChild("Arrow_High/b_ArrowHigh").gameObject.active = true;
			
			// Whichever arrow is currently enlarged keeps receiving sizeMax, so each arrow shrinks
			// or grows back toward 1 from its own side.
			if(marks.transform.FindChild("Arrow_High").localScale.x > 1){		
				marks.transform.FindChild("Arrow_High").localScale = new Vector3(sizeMax, sizeMax,1f);
				marks.transform.FindChild("Arrow_Low").localScale = new Vector3(sizeMin, sizeMin,1f);
			}
			
			if(marks.transform.FindChild("Arrow_Low").localScale.x > 1){
				marks.transform.FindChild("Arrow_High").localScale = new Vector3(sizeMin, sizeMin,1f);
				marks.transform.FindChild("Arrow_Low").localScale = new Vector3(sizeMax, sizeMax,1f);
			}
		}
		
		
	}
	
	private void AddSound()
	{	
		source = gameObject.AddComponent<AudioSource>();	
	}
		
	private void PlaySound(AudioClip sound)
	{
		try
		{
			// A sound plays only when MusicBehaviour.sound is true and the clip is non-null. A
			// missing MusicManager raises a NullReferenceException, which is caught.
			if (GameObject.Find("MusicManager").GetComponent<MusicBehaviour>().sound && sound)
			{
				source.clip = sound;
				source.volume = soundVolume;
				source.Play();
			}
		}
		catch(System.NullReferenceException)
		{
			print ("ignore music state");
		}
	}
}

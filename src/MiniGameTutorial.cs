using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// Tutorial script for the tower-select minigame: it shakes the ground and camera once, then after
/// a few seconds shows the marks, re-enables TowerSelect and disables itself.
/// </summary>
public class MiniGameTutorial : MonoBehaviour {
	
	GameObject ufo;
	GameObject ground;
	private float shakeTime = 1.5f; 				// the time that ground is shaking
	private float timer;
	private float horizonOffset = 0.004f;			// the distance of ground moving horizonally
	private float verticalOffset = 0.002f;	
	
	private float timesH;	// number of walking back and forth horizonally
	private float timesV;
	private float timesCameraH;
	private float timesCameraV;
	
	private bool horizonalShake = true;			// whether ground can shake horizonally
	private bool verticalShake = true;			// whether ground can shake vertically
	
	private float cameraX;
	private Vector3 horiVector = new Vector3(0,0,0);			// the array to specify the moving vector horizonally
	private Vector3 vertVector = new Vector3(0,0,0);			// the array to specify the moving vector vertically
	private Vector3 oldPos;
	private bool shake;
	private List<float> timeListH = new List<float>();				// moving back and forth in constant time interval horizonally
	private List<float> timeListV = new List<float>();				// moving back and forth in constant time interval vertically
	private List<float> timeListCameraH = new List<float>();		// moving back and forth in constant time interval of camera horizonally
	private List<float> timeListCameraV = new List<float>();		// moving back and forth in constant time interval of camera vertically
	private float timeGapH = 0.1f;		// time interval of horizonal movement
	private float timeGapV = 0.05f;		// time interval of vertical movement
	private float timeGapCameraH = 0.1f;		// time interval of horizonal movement of camera
	private float timeGapCameraV = 0.05f;		// time interval of vertical movement of camera
	private string[] nextMove  = new string[]{"+","-","-","+"}; 
	
	public AudioClip sound;
	private AudioSource source;
	
	private float cameraY = 0.04f;
	public float soundVolume = 2f;
	
	private GUIInGame gui;
	
	
	// marks
	GameObject marks;
	bool myStart;
	float myTimer;
	
	// Use this for initialization
	void Start () {
		myStart = true;
		// TowerSelect stays off during the demo shake so clicks cannot pick a tower before the
		// tutorial hands over control at second 9.
		if(GameObject.Find("World").GetComponent<TowerSelect>()!=null){
			GameObject.Find("World").GetComponent<TowerSelect>().enabled = false;
		}
		ufo = GameObject.Find("UFO_active");
		ufo.animation.Play("hover_minigame",PlayMode.StopAll);
		ground = GameObject.Find("Ground");
		if(GameObject.Find("GUIInGame")!=null){
			gui = GameObject.Find("GUIInGame").GetComponent<GUIInGame>();
		}
		
		AddSound();
		timeListH.Clear();
		timeListV.Clear();
		timeListCameraH.Clear();
		timeListCameraV.Clear();
		oldPos = ground.transform.position;
		horiVector.x = horizonOffset;
		vertVector.y = verticalOffset;
		
		if (shakeTime > 0)
		{			
			// With shakeTime 1.5 and timeGapH 0.1 this gives 15 horizontal steps; the vertical gap
			// of 0.05 gives 30.
			timesH = shakeTime/timeGapH;			// number of shaking horizonally in shakeTime
			timesV = shakeTime/timeGapV;			// number of shaking vertically in shakeTime
			timesCameraH =shakeTime/timeGapCameraH;	// number of shaking horizonally of camera in shakeTime
			timesCameraV = shakeTime/timeGapCameraV;	// number of shaking vertically of camera in shakeTime
		}
		// Each list holds the start times of the intervals, e.g. 0, 0.1, 0.2 ... 1.4 horizontally;
		// the loops add nothing if shakeTime is not positive.
		for(int i = 0; i < timesH; i++)
		{
			timeListH.Add(timeGapH * i);
		}
		for(int i = 0; i < timesV; i++)
		{
			timeListV.Add(timeGapV * i);
		}
		for(int i = 0; i < timesCameraH; i++)
		{
			timeListCameraH.Add(timeGapCameraH * i);
		}
		for(int i = 0; i < timesCameraV; i++)
		{
			timeListCameraV.Add(timeGapCameraV * i);
		}
		// The ground shake starts 2 seconds after Start.
		StartCoroutine(WaitAndDo(2.0f,UFOShakeGround));
		
		marks = GameObject.Find("MarksMiniGame");
		marks.transform.FindChild("questionMark_Minigame").gameObject.active = false;
		marks.transform.FindChild("Arrow_High/b_ArrowHigh").gameObject.active = false;
		marks.transform.FindChild("Arrow_Low/b_ArrowLow").gameObject.active = false;
	}
	
	/// <summary>
	/// Timeline driven by a whole-second counter: at second 4 the UFO sways and the question mark
	/// appears, at second 9 the arrows appear and control passes to TowerSelect.
	/// </summary>
	void Order()
	{
		if(myStart){
			myTimer += Time.deltaTime;
		}	
		// The cast truncates, so this branch runs on every physics step while the timer is between
		// 4 and 5, restarting the animation each time.
		if((int)myTimer==4){
			ufo.animation.Play("hover_left_right",PlayMode.StopAll);
			marks.transform.FindChild("questionMark_Minigame").gameObject.active = true;
		}
		
		if((int)myTimer==9){
			ufo.animation.Play("hover_minigame",PlayMode.StopAll);
			if(GameObject.Find("World").GetComponent<TowerSelect>()!=null){GameObject.Find("World").GetComponent<TowerSelect>().enabled = true;}
			marks.transform.FindChild("Arrow_High/b_ArrowHigh").gameObject.active = true;
			marks.transform.FindChild("Arrow_Low/b_ArrowLow").gameObject.active = true;
			
			
			// Disabling this component stops FixedUpdate, so the second-9 branch ends the
			// timeline.
			gameObject.GetComponent<MiniGameTutorial>().enabled = false;
		}
	}
	
	delegate void Myfunc();
	void UFOShakeGround()
	{
		SetStartShaking();
	}
	IEnumerator WaitAndDo (float waitTime,Myfunc callback)
	{
		yield return new WaitForSeconds(waitTime);
		callback();
	}
	
	void FixedUpdate () 
	{
		Order();
		if (shake) Shake();
		// Once the shake runs out, the ground snaps back to the position saved in Start and the
		// GUI earthquake flag is cleared.
		if (timer > shakeTime) {
			ground.transform.position = oldPos;
			timer = 0;
			shake = false;
			
			if(gui!=null){
				gui.earthquake = false;
			}
		}
	}
	void Shake()
	{
		// Advances by a fixed 0.02 per physics step rather than by real time, so the shake length
		// in seconds depends on the fixed timestep.
		timer += 0.02f;	
		if(horizonalShake)
		{
			XMove (ground.transform);
		}
		if(verticalShake)
		{
			YMove (ground.transform);
		}
		moveCamera();
	}
	
	// The movement of ground in x coordinate
	void XMove(Transform obj)
	{
		// Only the interval whose open bounds contain the timer moves the ground; a timer exactly
		// on a boundary, or past the last start time, moves nothing.
		for(int i = 0; i < timeListH.Count-1; i ++)
		{
			if((timeListH[i] < timer) && (timer < timeListH[i+1]))
			{
				// The "+","-","-","+" pattern moves one step out, two back and one out again, so
				// every four intervals cancel to no net displacement.
				int index = i % nextMove.Length;
				if(nextMove[index] == "+")
				{
					obj.position += horiVector;
				}
				if(nextMove[index] == "-")
				{
					obj.position -= horiVector;
				}
			}
		}
	}
	
	// The movement of ground in y coordinate
	void YMove(Transform obj)
	{
		for(int i = 0; i < timeListV.Count-1; i ++)
		{
			if((timeListV[i] < timer) && (timer < timeListV[i+1]))
			{
				int index = i % nextMove.Length;
				if(nextMove[index] == "+")
				{
					obj.position += vertVector;
				}
				if(nextMove[index] == "-")
				{
					obj.position -= vertVector;
				}
			}
		}
	}
	
	void moveCamera()
	{
		// cameraX is never assigned here, so the camera only moves vertically by cameraY.
		Transform cam = GameObject.Find("Main Camera").transform;
		for(int i = 0; i < timeListCameraH.Count-1; i ++)
		{
			if((timeListCameraH[i] < timer) && (timer < timeListCameraH[i+1]))
			{
				int index = i % nextMove.Length;
				if(nextMove[index] == "+")
				{
					cam.position += new Vector3(cameraX,cameraY,0);
				}
				if(nextMove[index] == "-")
				{
					cam.position -= new Vector3(cameraX,cameraY,0);
				}
			}
		}
		// After the shake, the camera is put back at a fixed position rather than its earlier one.
		if(timer > shakeTime)
		{
			cam.position = new Vector3(0f,0f,-20f);
		}
		
	}

	private void SetStartShaking() 
	{
		shake = true;
		timer = 0.0f;
		PlaySound();
			
		if(gui!=null){
			gui.earthquake = true;
		}
	}

	void AddSound()
	{	
		source = gameObject.AddComponent<AudioSource>();	
	}
		
	void PlaySound()
	{
		// Plays only when the MusicManager sound flag is on and a clip is assigned.
		if (GameObject.Find("MusicManager").GetComponent<MusicBehaviour>().sound && sound)
		{
			source.clip = sound;
			source.volume = soundVolume;
			source.Play();
		}
	}
}

/*
 * Shakes the object it sits on, and the main camera when earthquakeCamera is set, for shakeTime
 * seconds after SetStartShaking is called or the s key is released. Start precomputes lists of
 * slot start times for each motion. While shaking, each FixedUpdate runs Shake, which advances
 * timer; XMove, YMove and moveCamera then find the slot holding timer and add or subtract a step
 * vector following the +,-,-,+ pattern of nextMove. Once timer passes shakeTime, the object
 * returns to the position saved in Start and the camera to a fixed position. Starting a shake also
 * hides the shelf, destroys each Blocks-tagged object and sets the earthquake flag on GUIInGame,
 * but only when that GUI was found.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShakeTheGround : MonoBehaviour 
{
	//horizonal
	private float timer = 0.0F;
	public float shakeTime = 3.0F;
	public float horizonOffset = 0.3F;
	public float verticalOffset = 0.05F;
	public bool horizonalShake = true;
	public bool verticalShake = true;
	/// <summary>
	/// Both step vectors stay zero until SetStartShaking copies horizonOffset and verticalOffset
	/// into them.
	/// </summary>
	private Vector3 horiVector = new Vector3(0, 0, 0);
	private Vector3 vertVector = new Vector3(0, 0, 0);
	
	List<float> timeListH = new List<float>();
	float timesH;
	public float timeGapH = 0.1f;
	List<float> timeListV = new List<float>();
	float timesV;
	public float timeGapV = 0.1f;
	
	//shake camera
	List<float> timeListCameraH = new List<float>();
	float timesCameraH;
	public float timeGapCameraH = 0.1f;
	List<float> timeListCameraV = new List<float>();
	float timesCameraV;
	public float timeGapCameraV = 0.05f;
	/// <summary>
	/// Slot i uses entry i % 4. When each slot gets the same number of calls, every run of four
	/// slots cancels out.
	/// </summary>
	string[] nextMove = new string[4]{"+","-","-","+"};
	public bool earthquakeCamera = true;//set earthquake or not
	public float cameraX;
	public float cameraY = 0.1f;
	
	Vector3 oldPos;
	bool shake;
	
	GUIInGame gui;
	public AudioClip sound;
	public float soundVolume = 2f;
	AudioSource source;
	
	/// <summary>
	/// Grows by horiVector.x on every horizontal move, whichever direction the move takes.
	/// </summary>
	public float wholeCicle;
	
	void Start()
	{
		if(GameObject.Find("GUIInGame") != null)
		{
			gui = GameObject.Find("GUIInGame").GetComponent<GUIInGame>();
		}
		
		AddSound();
		
		timeListH.Clear();
		timeListV.Clear();
		
		timeListCameraH.Clear();
		timeListCameraV.Clear();
		
		// Captured once here, and the end of every shake snaps the object back to it.
		oldPos = transform.position;
		
		if(shakeTime > 0.0f)
		{
			// For example, shakeTime 3 and timeGapH 0.1 give about 30 slots, so the loop below
			// stores 0, 0.1, … up to about 2.9. With shakeTime at or below zero the counts stay 0
			// and every list stays empty, so no move ever matches.
			timesH = shakeTime / timeGapH;
			timesV = shakeTime / timeGapV;
			
			timesCameraH = shakeTime / timeGapCameraH;
			timesCameraV = shakeTime / timeGapCameraV;
		}
		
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

	}
	
	void FixedUpdate()
	{
		// A key release starts a shake only when none is running. Unlike SetStartShaking, it
		// neither logs a start nor refreshes the step vectors.
		if(Input.GetKeyUp("s") && !shake)
		{
			shake = true;
			timer = 0.0F;
			PlaySound();
			if(gui != null)
			{
				gui.earthquake = true;
				if(GameObject.Find("shelf") != null)
				{
					GameObject.Find("shelf").active = false;
				}
				GameObject[] objs = GameObject.FindGameObjectsWithTag("Blocks");
				if(objs != null)
				{
					foreach(GameObject obj in objs)
					{
						Destroy(obj);
					}
				}
			}
		}
		
		if(shake) 
		{
			Shake();
		}
		
		// This runs after Shake, so the last step's move is undone by restoring oldPos. The camera
		// has already been reset inside moveCamera.
		if(timer > shakeTime)
		{
			transform.position = oldPos;
			timer = 0.0F;
			shake = false;
			Logger.Instance.EarthquakeEnd();
		}
	}
	
	void Shake()
	{
		// Each call counts as 0.02 s instead of reading the physics timestep, so shakeTime 3 lasts
		// 150 calls.
		timer += 0.02F;
		
		if(horizonalShake)
		{
			XMove(transform);
		}
		
		if(verticalShake)
		{
			YMove(transform);
		}
		
		if(earthquakeCamera)
		{
			moveCamera();
		}
		
		
		
	}
	
	//horizonal shake
	void XMove(Transform obj)
	{
		// The bounds are strict, so a timer exactly on a boundary, or past the last stored start,
		// matches no slot. The move repeats on every call while timer stays in one slot, about 5
		// calls for a 0.1 s slot.
		for(int i = 0; i < timeListH.Count - 1; i++)
		{
			if(timeListH[i] < timer && timer < timeListH[i+1])
			{
				int index = i % nextMove.Length;
				
				if(nextMove[index] == "+")
				{
					obj.position = obj.position + horiVector;
					wholeCicle += horiVector.x;
				}
				if(nextMove[index] == "-")
				{
					obj.position = obj.position - horiVector;
					wholeCicle += horiVector.x;
				}
			}
		}
	}
	
	//vertical shake
	void YMove(Transform obj)
	{
		for(int i = 0; i < timeListV.Count - 1; i++)
		{
			if(timeListV[i] < timer && timer < timeListV[i+1])
			{
				int index = i % nextMove.Length;
				
				if(nextMove[index] == "+")
				{
					obj.position = obj.position + vertVector;
				}
				if(nextMove[index] == "-")
				{
					obj.position = obj.position - vertVector;
				}
			}
		}
	}
	
	//camera shake
	void moveCamera()
	{
		// The camera is looked up by name on every call. The horizontal camera slot list alone
		// drives both the x and y offsets.
		Transform camera = GameObject.Find("Main Camera").transform;

		for(int i = 0; i < timeListCameraH.Count - 1; i++)
		{
			if(timeListCameraH[i] < timer && timer < timeListCameraH[i+1])
			{
				int index = i % nextMove.Length;
				
				if(nextMove[index] == "+")
				{
					
					camera.position = camera.position + new Vector3(cameraX,cameraY,0);
				}
				if(nextMove[index] == "-")
				{
					camera.position = camera.position - new Vector3(cameraX,cameraY,0);
				}
				
			}
		}
		
		if(timer > shakeTime)
		{
			// The camera snaps to a fixed position, not to the one it had before the shake.
			camera.position = new Vector3(0, 0, -20);
		}
		
	}
	
	public void SetStartShaking()
	{
		// This copies whatever offsets are set at this moment, including values written by
		// TheMath.setEarthquakeDistance.
		horiVector.x = horizonOffset;
		vertVector.y = verticalOffset;
		shake = true;
		timer = 0.0F;
		PlaySound();
		Logger.Instance.EarthquakeStart(horizonalShake, horizonOffset, verticalShake, verticalOffset);
		if(gui != null)
		{
			gui.earthquake = true;
			if(GameObject.Find("shelf") != null)
			{
				GameObject.Find("shelf").active = false;
			}
			GameObject[] objs = GameObject.FindGameObjectsWithTag("Blocks");
			if(objs != null)
			{
				foreach(GameObject obj in objs)
				{
					Destroy(obj);
				}
			}
		}
	}
	
	void AddSound()
	{
		source = gameObject.AddComponent<AudioSource>();
	}
	
	void PlaySound()
	{
		try
		{
			// A missing MusicManager or MusicBehaviour throws NullReferenceException. It is
			// caught, so the shake goes on without sound.
			if(GameObject.Find("MusicManager").GetComponent<MusicBehaviour>().sound == true && sound)
			{
				source.clip = sound;
				source.volume = soundVolume;
				source.Play();
			}
			
		}catch(System.NullReferenceException){
			print("ignore sound state");
		}
	}
}

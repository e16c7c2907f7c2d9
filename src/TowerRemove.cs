using UnityEngine;

[AddComponentMenu("FinalLogger/Test/TowerRemove")]
public class TowerRemove : MonoBehaviour, MiniGame {
	
	public int numberBlocks = 16;
	// get next level data from screenshot
	private ScreenCapture screenCapture; 
	
	private GameObject ufo;
	
	private Transform topTower;	
	
	public int numberMinimumTower;
	
	public int underHeight = 1;
	
	private GUIStyle myStyle = new GUIStyle();
	
	private bool endGame;

	private int win = 0;		//0 is playing, 1 is win, 2 is lose
	
	private AudioClip[] sounds = new AudioClip[2];
	private float soundVolume = 1f;
	private AudioClip blockKillingSound;
	private AudioSource source;
	
	private AudioSource removeSource;
	
	private GameObject destroyParticle;
	
	GUIInGame gui;
	
	void Start () 
	{
		// Collision logging is turned off until the first GUI call, so the contacts of the tower
		// as the minigame starts are not logged.
		Logger.Instance.SuppressCollisions = true;
		try
		{
			// The screenshot capture object is optional; if it is missing, the lookup's exception
			// is caught and screenCapture stays null.
			screenCapture = GameObject.Find("EventCapture").GetComponent<ScreenCapture>();
		}
		catch(System.NullReferenceException)
		{
			print ("ignore event capture");
		}
		
		ufo = GameObject.Find("UFO_active");
		ufo.transform.rigidbody.isKinematic = true;
		ufo.animation.Play("hover_minigame", PlayMode.StopAll);
		
		myStyle.normal.background = null;
		
		AddSound();
		
		sounds[0] = (AudioClip)Resources.Load("Sounds/sfx_minigameCorrect");
		sounds[1] = (AudioClip)Resources.Load("Sounds/sfx_minigameWrong");
		
		blockKillingSound = Resources.Load("Sounds/sfx_blockKillingSound") as AudioClip;
		
		topTower = GameObject.FindGameObjectWithTag("top").GetComponent<Transform>();
		
		gui = GameObject.Find("GUIInGame").GetComponent<GUIInGame>();
		
		destroyParticle = Resources.Load("StarParticle") as GameObject;
		
		GameObject basic = GameObject.FindGameObjectWithTag("top");
		if (basic && basic.renderer)
			basic.renderer.material.color = new Color(.2f,.2f,.2f,1.0f);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetMouseButtonDown(0) && !endGame)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit, 100))
			{
				// Only blocks with one of these four tags can be removed; a click on anything else
				// does nothing.
				if(hit.transform.tag.Equals("needed") || hit.transform.tag.Equals("unneeded") ||hit.transform.tag.Equals("basic") || hit.transform.tag.Equals("superficial"))
				{
					Logger.Instance.BlockRemoved(hit.transform.gameObject);
					// Logs the count before the decrement, so the value includes the block being
					// removed.
					Logger.Instance.BlocksRemaining(numberBlocks);
					Instantiate(destroyParticle,hit.transform.position,Quaternion.identity);
					Destroy(hit.transform.gameObject);					
					numberBlocks--;
					
					removeSource.PlayOneShot(blockKillingSound);
				}
			}
			
		}
		// Both end checks are guarded by endGame, so only the first outcome reached is logged and
		// played.
		if(numberBlocks < numberMinimumTower && !endGame)
		{
			endGame = true;
			Logger.Instance.FinalState("Success");
			//move up and away
			ufo.animation.Play("take off");
			PlaySound(sounds[0]);
			win = 1;
        	gui.GetNextLevel();
		}
		if(topTower.position.y < underHeight && !endGame)
		{
			endGame = true;
			win = 2;
        	gui.GetNextLevel();
			// make sure screenshot is called at lose state
			//save screenshot w/filename is # of blocks left
			try
		    {
				// The screenshot file is named after the number of blocks left; a null screenCapture
				// is caught and ignored.
				screenCapture.ScreenShotPNG (numberBlocks.ToString ());
			}
			catch(System.NullReferenceException)
			{
				print ("ignore event capture");
			}
			Logger.Instance.FinalState("Failure");
			// The UFO is dropped two units above the top block with physics enabled, so it falls
			// onto the tower.
			PutDownUFO();
			ufo.transform.FindChild("Sparks").particleEmitter.enabled = true;
			ufo.transform.FindChild("Sparks/SparkSecondary").particleEmitter.enabled = true;
			PlaySound(sounds[1]);
		}
	}
	
	private void OnGUI()
	{
		Logger.Instance.SuppressCollisions = false;
	}
	
	void PutDownUFO()
	{
		ufo.transform.rotation = Quaternion.identity;
		ufo.transform.position = new Vector3(topTower.position.x,topTower.position.y+2,0);
		ufo.transform.rigidbody.isKinematic = false;
		ufo.animation.wrapMode = WrapMode.Once;
	}
	
	private void AddSound()
	{
		source = gameObject.AddComponent<AudioSource>();
		removeSource = gameObject.AddComponent<AudioSource>();
	}
	
	private void PlaySound(AudioClip sound)
	{
		try
		{
			if (GameObject.Find("MusicManager").GetComponent<MusicBehaviour>().sound && sound)
			{
				source.clip = sound;
				source.volume = soundVolume;
				source.Play();
			}
		}
		catch(System.NullReferenceException)
		{	
			print ("ignore sound state");
		}
	}
	
	/// <summary>
	/// 0 while playing, 1 for a win, 2 for a loss.
	/// </summary>
	public int GetWin ()
	{
		return win;
	}
}

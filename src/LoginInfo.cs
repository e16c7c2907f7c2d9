using UnityEngine;
using System.Collections;
using System.Xml;
using System.IO;
using System.Collections.Generic;


/// <summary>
/// Shows a name and ID login, checks it against the player list XML and copies that player's
/// condition and start tier and level.
/// </summary>
public class LoginInfo : MonoBehaviour {
	public GUISkin customSkin;					// the skin uses when drawing buttons, text, etc
	public bool useLogin = true;				// set this up by checking "useExternalLoginXMLFile"
	public bool useExternalXMLFile = true;
	
	public string playerName;					// name of player
	public string playerID;						// id of player
	public string condition;					// condition of player's experimental group
	public int startTier;
	public int startLevel;
	
	private XmlDocument xml;
	private TextAsset xmlFile;					// the resource file of the xml
	
	private Dictionary<string, string> idNameDic = new Dictionary<string, string>();
	
	private string directoryPath;				// path that stores game configuration files
	private string filePath;					// file path of the xml file

	private float buttonSize;					// size of the enter button
	private Rect nameTextRect;					// left top corner point and width and height of the name label
	private Rect nameFieldRect;					// left top corner point and width and height of the name text field
	private Rect idTextRect;					// left top corner point and width and height of the id label
	private Rect idFieldRect;					// left top corner point and width and height of the id text field
	private Rect buttonRect;					// left top corner point and width and height of the arrow button
	private Texture enterTex;					// the image on the arrow button
	private float textLength = 50;				// the label is 50 px long, used for computation
	private float fieldLength = 200;			// the textfield is 200 px long, used for computation

	// input boxes
	private string inputName = string.Empty;		// characters entered in the name textbox
	private string inputID = string.Empty;			// characters entered in the id textbox

	private bool isLogin;						// flag to decides when to show the login GUI
	
	private SequenceLoader sl;					// reference to the SequenceLoader script
	
	
	// Use this for initialization
	private void Start () 
	{
		// LoadLevel takes effect at the end of the frame, so the rest of Start still runs.
		if(useLogin == false)
			Application.LoadLevel("Menu_Main");

		sl = GameObject.Find("SequenceLoader").GetComponent<SequenceLoader>();

		buttonSize = Screen.height / 12;
		
		// draw GUI boxes relative to the screen
		nameTextRect = new Rect( (Screen.width - textLength - fieldLength - buttonSize)/2, Screen.height/2-30, textLength, 30f );	// start depth 0
		idTextRect = new Rect( (Screen.width - textLength - fieldLength - buttonSize)/2, Screen.height/2, textLength, 30f );	// depth 1
		nameFieldRect = new Rect ( (Screen.width + textLength - fieldLength - buttonSize)/2, Screen.height/2-30, fieldLength, 30f );	// depth 2
		idFieldRect = new Rect( (Screen.width + textLength - fieldLength - buttonSize)/2, Screen.height/2, fieldLength, 30f );
		buttonRect = new Rect( (Screen.width + textLength + fieldLength - buttonSize)/2, (Screen.height - buttonSize)/2, buttonSize, buttonSize );
		
		// read the arrow image from the source
		enterTex = (Texture)Resources.Load("Buttons/rightArrow");
		
		// set the file paths for teh directory and file itself
		directoryPath = Application.dataPath+"/StreamingAssets";
		// Player progress is written back to this file, so it has to be in a writable place.
		filePath = Application.dataPath+"/StreamingAssets/playerIDList.xml";
		
		xmlFile = (TextAsset)Resources.Load("playerIDList");
		
		// load the column from the xml
		StartCoroutine(LoadXML());		// load the xml file content or the same file from the resource folder
	}
	
	// Update is called once per frame
	private void Update () 
	{
	
	}
	
	private IEnumerator LoadXML()
	{
		string url = filePath;
		if(!url.StartsWith("file:///"))			// protocol required for URL accessing
			url = "file:///" + url;
		
		xml = new XmlDocument();
		// No resolver, so external DTDs or entities in the file are not fetched.
		xml.XmlResolver = null;
		
		
		if(useExternalXMLFile == true)
		{
			// use "www" class to read local file
			WWW www = new WWW(url);				// document url
			// Any read error falls back to the copy in Resources; the same file name should exist
			// there.
			yield return www;					// wait for asynchronous "www" class to complete
			
			// if there's no error encountered when reading the file
			if(www.error == null)
				xml.LoadXml(www.text);
			else				// else read from the resource file
			{
				print("file not exist, load resource file instead!");
				xml.LoadXml(xmlFile.text);
			}
		}
		else
		{
			xml.LoadXml(xmlFile.text);
		}
		
		// add to dictionary
		XmlNodeList players = xml.GetElementsByTagName("Player");
		// A duplicate id keeps the name of the last entry; each Player node needs both id and name
		// attributes.
		foreach(XmlNode player in players)
			idNameDic[player.Attributes["id"].Value] = player.Attributes["name"].Value;
	}
	
	// write changes to the xml file
	public void WriteXml()
	{
		// if there's no corresponding directory, create one
		if(Directory.Exists(directoryPath) == false)
			Directory.CreateDirectory(directoryPath);
		
		// if there's no corresponding path, create one
		if(File.Exists(filePath) == false)
		{
			// The empty file is overwritten by Save right after; only the directory has to exist.
			FileStream f = File.Create(filePath);
			f.Close();
		}
		
		// write changes to xml file
		xml.Save(filePath);
	}
	
	// update login xml file
	public void UpdateLoginXMLFile(int currentTier, int currentLevel)
	{
		// Progress is only saved when it passes the stored start, e.g. with start 2/3, tier 2
		// level 3 or tier 1 is ignored and tier 2 level 4 is written.
		if(currentTier < startTier)
			return;
		
		if(currentTier == startTier && currentLevel <= startLevel)
			return;
		
		XmlNodeList players = xml.GetElementsByTagName("Player");
		foreach(XmlNode player in players)
		{
			if(playerID == player.Attributes["id"].Value)
			{
				player.Attributes["startTier"].Value = currentTier.ToString();
				player.Attributes["startLevel"].Value = currentLevel.ToString();
				
				print(player.Attributes["startTier"].Value);
				print (player.Attributes["startLevel"].Value);
			}
		}
		// The saved progress is the new start that later levels have to pass.
		startTier = currentTier;
		startLevel = currentLevel;
		
		WriteXml();
	}

	
	// check input name and player ID to user has correct login information
	public void Login(string name, string id)
	{
		// ID must match exactly and then the name must match that ID's name, case sensitive.
		if(idNameDic.ContainsKey(id) == false)
		{
			print ("ID does not exist!");
		}
		else if(idNameDic[id] == name)
		{
			playerName = name;
			playerID = id;
			isLogin = true;
			
			Logger.Instance.UserID = playerID;
			
			// update the login xml file
			XmlNodeList players = xml.GetElementsByTagName("Player");
			foreach(XmlNode player in players)
			{
				if(id == player.Attributes["id"].Value)
				{
					condition = player.Attributes["condition"].Value;
					// int.Parse throws if startTier or startLevel is missing or not a number.
					startTier = int.Parse(player.Attributes["startTier"].Value);
					startLevel = int.Parse(player.Attributes["startLevel"].Value);
				}
			}
			
			// Starts the coroutine that loads the condition's sequence file and then sets the
			// tiers' unlock and atLevel values.
			sl.SetXMLFileFromLogin();
			Application.LoadLevel("Menu_Main");
		}
		else
		{
			print ("Player name incorrect!");
		}
	}
	
	// draw login GUI
	private void OnGUI()
	{
		// show login page when all the logins are correct
		if(useLogin == false || isLogin == true)
			return;
		
		// use custom GUI skin
		GUI.skin = customSkin;

		// show the first page
		GUI.depth = 0;						// draw elements in this function before all others
		GUI.Label(nameTextRect, "NAME");	// name label
		GUI.Label(idTextRect, "ID");		// ID label
		inputName = GUI.TextField(nameFieldRect, inputName);	// player enters name here
		inputID = GUI.TextField(idFieldRect, inputID);			// player enters ID here
		
		// if user clicks enter button
		if(GUI.Button(buttonRect, enterTex))
		{
			// check to see if login info is correct
			Login(inputName, inputID);
		}
		
	}
	
}

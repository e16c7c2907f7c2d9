using UnityEngine;
using System;
using System.Collections;
using System.Xml;
using System.IO;

/// <summary>
/// Reads the tier and level sequence XML, answers which levels are unlocked and next, and saves
/// progress.
/// </summary>
public class SequenceLoader : MonoBehaviour {
	

	public string[] order;
	public bool tabletVersion;
	public string[] levelOrder;
	public string[][] levelsOrder;
	
	public int atLevel;
	
	
	private XmlDocument xml;
	
	private TextAsset xmlFile;
	/// <summary>
	/// Fixed at 4 entries; getTierOrder writes one per Tier node, so more tiers overflow it.
	/// </summary>
	public string[] tierOrder = new string[4];
	private XmlNodeList tiers;
	private XmlNodeList levels;
	private XmlNodeList bonus;
	
	private string filePath;
	private string directoryPath;
	public bool useExternalXMLFile = true;

	private LoginInfo loginInfo;

	public event System.EventHandler eReportDecision;

	// Use this for initialization
	private void Start () {
		
		loginInfo = GameObject.Find("LoginInfo").GetComponent<LoginInfo>();
		
		// delegation
		eReportDecision += new System.EventHandler(GameObject.Find("MusicManager").GetComponent<MusicBehaviour>().changeInLevel);

		
		directoryPath = Application.dataPath + "/StreamingAssets";
		
		if(tabletVersion)
		{
			filePath = Application.dataPath + "/StreamingAssets/levelSequence_tablet.xml";
			xmlFile = (TextAsset)Resources.Load("levelSequence_tablet");
		}
		else
		{
			filePath = Application.dataPath + "/StreamingAssets/levelSequence.xml";
			xmlFile = (TextAsset)Resources.Load("levelSequence");
		}
		
		if(loginInfo.useLogin == false)		// if not using login scene
		{
			StartCoroutine(LoadXML());		// load the save levelSequence.xml file (with recorded progress) or the same file from the resource folder
		}
	}
	
	// Update is called once per frame
	private void Update () {
	
	}
	
	// load xml file based on user conditions
	public void SetXMLFileFromLogin()
	{
		useExternalXMLFile = true;
		// The condition selects the sequence file, e.g. condition A reads levelSequenceA.xml.
		filePath = directoryPath + "/levelSequence" + loginInfo.condition + ".xml";
		
		StartCoroutine(LoadXMLFromLogin());
	}
	
	private IEnumerator LoadXMLFromLogin()
	{
		yield return StartCoroutine(LoadXML());
		
		tiers = xml.GetElementsByTagName("Tier");
		for(int i=0; i<tiers.Count; i++)
		{
			// Tiers before the start tier count as fully played by setting atLevel to 12; this
			// assumes tiers hold up to 12 levels.
			if(i < loginInfo.startTier - 1)
			{
				tiers[i].Attributes["unlock"].Value = "1";
				tiers[i].Attributes["atLevel"].Value = "12";
			}
			else if(i == loginInfo.startTier - 1)
			{
				tiers[i].Attributes["unlock"].Value = "1";
				tiers[i].Attributes["atLevel"].Value = loginInfo.startLevel.ToString();
			}else
			{
				tiers[i].Attributes["unlock"].Value = "0";
				tiers[i].Attributes["atLevel"].Value = "1";
			}
		}
	}
	
	private IEnumerator LoadXML()
	{
		string url = filePath;
		if(!url.StartsWith("file:///"))			// protocol required for URL accessing
			url = "file:///" + url;
		
		xml = new XmlDocument();
		xml.XmlResolver = null;
		
		
		if(useExternalXMLFile == true)
		{
			// use "www" class to read local file
			WWW www = new WWW(url);		// document url
			yield return www;			// wait for asynchronous "www" class to complete
			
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
		
		XmlNodeList tiers = xml.GetElementsByTagName("Tier");
		levelsOrder = new string [tiers.Count][];
		for(int i=0;i<tiers.Count;i++)
		{
			XmlNode tier = tiers[i];
			XmlNodeList levels = tier.ChildNodes;
			
			levelsOrder [i] = new string [levels.Count];
			
			foreach(XmlNode level in levels)
			{
				// order is 1-based and must be unique within its tier; a gap leaves a null entry,
				// and a value beyond the tier's level count throws.
				int dex = Convert.ToInt32 (level.Attributes["order"].Value);
				string name = level.InnerText;
				
				levelsOrder [i][dex-1] = name;
			}
		}		
		
	}

	public string getLevel(int lvl){
		
		// Index 0 is never returned and lvl must be under the array length; anything else yields
		// an empty string.
		if (lvl < order.Length && lvl > 0) {
			return order[lvl];
		}
		
		return string.Empty;
	}

	// get an array of all tiers as strings
	public string[] getTierOrder(){
		
		// tell the music manager to play music no matter what level
		eReportDecision(0, System.EventArgs.Empty);
		
		tiers = xml.GetElementsByTagName("Tier");
		int i = 0;
		
		foreach(XmlNode tier in tiers)
		{
			if(tier.Attributes["unlock"].Value.Equals("1"))
			{
				tierOrder[i++] = tier.Attributes["name"].Value;
			}else
			{
				tierOrder[i++] = "0";
			}
		}
		return tierOrder;
	}
	
	public string[] getLevelOrder(string tierName)
	{
		tiers = xml.GetElementsByTagName("Tier");
		// An unknown tier name leaves this at 0, so the first tier's levels are returned.
		int tierOrder = 0;
		
		foreach(XmlNode tier in tiers)
		{
			if(tier.Attributes["name"].Value.Equals(tierName))
			{
				tierOrder = Convert.ToInt32 (tier.Attributes["order"].Value)-1;
				atLevel = Convert.ToInt32 (tier.Attributes["atLevel"].Value);
				break;
			}
		}
		
		return levelsOrder[tierOrder];
	}


	public string UnlockLevel(string levelName)
	{
		tiers = xml.GetElementsByTagName("Tier");
		string nextLevel = "Menu_main";
		int totalLevels = 0;
		
		int readTierOrder = 1;
		int readLevelOrder = 1;

		for(int i=0; i<tiers.Count;i++)
		{
			levels = tiers[i].ChildNodes;
			// Counts tiers so far, not levels, despite the name; it feeds the music change code
			// below.
			totalLevels++;
			
			for(int j=0; j<levels.Count;j++)
			{
				if(levelName.Equals(levels[j].InnerText))
				{
					// if not end of tier, then unlock next level
					if(!levels[j].Attributes["order"].Value.Equals(tiers[i].Attributes["size"].Value))
					{
						
						// atLevel only moves forward, so replaying an earlier level never lowers
						// progress.
						if(Convert.ToInt32 (levels[j].Attributes["order"].Value) >= Convert.ToInt32 (tiers[i].Attributes["atLevel"].Value) )
						{
							// Assumes the next child node is the next level in order.
							tiers[i].Attributes["atLevel"].Value = levels[j+1].Attributes["order"].Value;
						}

						nextLevel = levels[j+1].InnerText;
						
						readTierOrder = i+1;					// the order starts at 1
						// Level order is 1-based and points at the level after this one.
						readLevelOrder = j+1+1;
					}	// if end of tier and next tier exist, then unlock next first level of next tier
					else if( !(i == tiers.Count -1) )
					{
						tiers[i+1].Attributes["unlock"].Value = "1";
						nextLevel = tiers[i+1].ChildNodes[0].InnerText;
						
						readTierOrder = i+1+1;
						readLevelOrder = 1;
						
						// tell the music manager to change background music
						eReportDecision(totalLevels+3,System.EventArgs.Empty);
						
					}else if( i == tiers.Count -1) // this is the final level
					{
						readTierOrder = i+1;
						readLevelOrder = j+1;

						
						
						// tell the music manager to continue playing background music
						try
						{
							eReportDecision(1, System.EventArgs.Empty);
						}
						catch (System.NullReferenceException)
						{
							
						}
						
						if(tabletVersion)
						{
							nextLevel = "Ending_Tablet";
							GameObject.Find("MusicManager").GetComponent<MusicBehaviour>().music = false;
						}
						else
						{
							nextLevel = "Ending_PC";
							
							// end background music for PC version
							GameObject.Find("MusicManager").GetComponent<MusicBehaviour>().music = false;
						}
					}
				}
			}
		}
		
		
		// update levelSequence xml values
		if(!loginInfo.useLogin)
		{
			WriteXml();
		}
		else
		{
			// With login, progress goes to the player list instead of the sequence file.
			loginInfo.UpdateLoginXMLFile(readTierOrder, readLevelOrder);
		}
		
		
		return nextLevel;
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
			FileStream f = File.Create(filePath);
			f.Close();
		}
		
		// write changes to xml file
		xml.Save(filePath);
	}

	public void setStart()
	{
		eReportDecision(1, System.EventArgs.Empty);
		if(tabletVersion)
			Application.LoadLevel("Intro_tablet");
		else
			Application.LoadLevel("Intro_PC");
	}
	
	
	//a function that identifies what tier the level belongs to
	public string GetThisTier(string levelName)
	{
		// tell the music manager to play music no matter what level
		eReportDecision(0, System.EventArgs.Empty);
		
		tiers = xml.GetElementsByTagName("Tier");
		for(int i=0; i<tiers.Count;i++)
		{
			levels = tiers[i].ChildNodes;
			for(int j=0; j<levels.Count;j++)
			{
				if(levelName.Equals(levels[j].InnerText))
				{
					return (tiers[i].Attributes["name"].Value);
				}
			}
		}
		
		// An unknown level name gives Menu_main, the same value UnlockLevel uses for no match.
		return "Menu_main";
	}

	// Fetches the name of the last contrasting case.
	public string GetFinalContrastingCase(){
		// The last tier is taken as tierOrder.Length - 1 (3), so levelsOrder must hold at least
		// four tiers.
		int lastTierIndex = tierOrder.Length - 1;
		string lastCCase = null;
		for(int i=0; i<levelsOrder[lastTierIndex].Length; i++){
			// Returns the first level ending in cc or starting with mini, or null if none.
			if(levelsOrder[lastTierIndex][i].EndsWith ("cc") || levelsOrder[lastTierIndex][i].StartsWith ("mini")){
				lastCCase = levelsOrder[lastTierIndex][i];
				break;
			}
		}
		return lastCCase;
	}


	// Fetches the name of the first level in the last tier.
	public string GetFinalTierLevelOne(){
		int lastTierIndex = tierOrder.Length - 1;
		return levelsOrder[lastTierIndex][0];
	}

}

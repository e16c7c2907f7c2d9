/*
 * Lazily created logging singleton that survives scene loads and forwards session and level events
 * to Logger while the static flag is on. The first access to Instance builds a GameObject with
 * this component and marks it DontDestroyOnLoad. The constructor logs the session start as the
 * component is created. LoginDataSwitch pushes the flag to data-collecting components in the
 * current scene.
 */
using UnityEngine;

public class LogData : MonoBehaviour {
    private static LogData instance;
	/// <summary>
	/// Static, so it can be set from a menu before any instance exists.
	/// </summary>
	public static int studentID = 1;

    private LogData() {
        ConnectServer();
    }

    public static LogData Instance {
        get {
            if(instance == null)
            {
                instance = new GameObject("LogData").AddComponent<LogData>();
				// Keeps the logger alive across scene loads so that OnLevelWasLoaded keeps firing.
				DontDestroyOnLoad(instance);
            }
            return instance;
        }
    }

	void OnApplicationQuit() {
		if (flag){
			Logger.Instance.SessionEnd();
		}
	}
	
	void OnLevelWasLoaded(int level){
		// Only build indexes above 5 log a level start.
		if (level > 5){
			StartLevelInGame(Application.loadedLevelName);
		}
	}
	
	public void ConnectServer() {
		
		Logger.Instance.SessionStart();
	}
	
	private void DisconnectServer() {
		Logger.Instance.SessionEnd();
	}
	

	public void EndLevelInGame(){
		if (flag){
				Logger.Instance.LevelEnd(Application.loadedLevelName);
            
		}
	}
	
	public void StartLevelInGame(string levelName){
		if (flag){
				Logger.Instance.LevelStart(levelName);
            
		}
	}
	
	public void ResetInGame(){
		if (flag){
				Logger.Instance.LevelRestart(Application.loadedLevelName);
            
		}
	}
	

	/// <summary>
	/// Static and shared, defaulting to on; MenuMain.LoginSwitch writes it.
	/// </summary>
	public static bool flag = true;
   
    
    GameObject[] loginBlocks;
	public void NewStart() {
	}

	
	public void LoginDataSwitch(){
		// Every Blocks-tagged object must carry a BlockCollision, and a World object must exist
		// for the lookups below.
		loginBlocks = GameObject.FindGameObjectsWithTag("Blocks");
		
		if (flag){
			for (int i=0; i<loginBlocks.Length; i++){
           		loginBlocks[i].GetComponent<BlockCollision>().DataCollection = true;
        	}
			if (GameObject.Find("World").GetComponent<Drag>() != null){
       			GameObject.Find("World").GetComponent<Drag>().DataCollection = true;
			}

			if(GameObject.Find("World").GetComponent<CenterOfMassInGame>() != null){
				GameObject.Find("World").GetComponent<CenterOfMassInGame>().DataCollection = true;
			}

			if(GameObject.Find("World").GetComponent<TowerSelect>() != null){
                GameObject.Find("World").GetComponent<TowerSelect>().DataCollection = true;
			}
		}else{
			Debug.Log("Data logging OFF");
			for (int i=0; i<loginBlocks.Length; i++){
           		loginBlocks[i].GetComponent<BlockCollision>().DataCollection = false;
        	}
			if (GameObject.Find("World").GetComponent<Drag>() != null){
       			GameObject.Find("World").GetComponent<Drag>().DataCollection = false;
			}
			
			if(GameObject.Find("World").GetComponent<CenterOfMassInGame>() != null){
				GameObject.Find("World").GetComponent<CenterOfMassInGame>().DataCollection = false;
			}
			
			if(GameObject.Find("World").GetComponent<TowerSelect>() != null){
                GameObject.Find("World").GetComponent<TowerSelect>().DataCollection = false;
			}
		}
	}
}

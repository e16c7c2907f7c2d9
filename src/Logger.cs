/*
 * Writes the game's events as tab-separated lines to a log file, through the lazily made Instance.
 * Each public method only names an event and passes its values, and Write puts the elapsed
 * seconds, UserID and loaded level in front. SessionStart restarts the clock and the file name, so
 * lines written before it go to a file named for the moment the logger was made.
 */
using UnityEngine;
using System;
using System.IO;

/// <summary>
/// The research log. Every call appends one line to the session's file in
/// Application.dataPath/Logs/: seconds since the session started, the user id, the loaded level,
/// the event's name and its values.
/// </summary>
public class Logger {
	private static Logger instance;
	
	public static Logger Instance {
		get {
			if (instance == null) {
				instance = new Logger();
			}
			return instance;
		}
	}
	
	/// <summary>
	/// Written unchanged into every line.
	/// </summary>
	public string UserID = "anonymous";
	
	/// <summary>
	/// While true, ObjectCollision writes nothing.
	/// </summary>
	public bool SuppressCollisions = false;
	
	/// <summary>
	/// Both start as the moment Instance first creates the logger, and times count from there until
	/// SessionStart.
	/// </summary>
	private DateTime sessionStart = DateTime.Now;
	private float startTime = Time.time;
	
	public void SessionStart() {
		sessionStart = DateTime.Now;
		startTime = Time.time;
		Write("SessionStart");
	}
	
	public void SessionEnd() {
		Write("SessionEnd");
	}
	
	public void LevelStart(string level) {
		Write("LevelStart", level);
	}
	
	public void LevelEnd(string level) {
		Write("LevelEnd", level);
	}
	
	public void LevelRestart(string level) {
		Write("LevelRestart", level);
	}
	
	public void ObjectGrabbed(GameObject obj) {
		Write("ObjectGrabbed", Describe(obj));
	}
	
	public void ObjectGrabbedFromInventory(GameObject obj) {
		Write("ObjectGrabbedFromInventory", Describe(obj));
	}
	
	public void ObjectReleased(GameObject obj) {
		Write("ObjectReleased", Describe(obj));
	}
	
	public void ObjectReturnedToInventory(GameObject obj) {
		Write("ObjectReturnedToInventory", Describe(obj));
	}
	
	public void ObjectRotated(GameObject obj) {
		Write("ObjectRotated", Describe(obj));
	}
	
	public void AddLoggableObject(GameObject obj) {
		Write("AddLoggableObject", Describe(obj));
	}
	
	public void CheckpointActivated(GameObject obj) {
		Write("CheckpointActivated", Describe(obj));
	}
	
	public void CheckpointDeactivated(GameObject obj) {
		Write("CheckpointDeactivated", Describe(obj));
	}
	
	public void BlockRemoved(GameObject obj) {
		Write("BlockRemoved", Describe(obj));
	}
	
	public void ObjectCollision(GameObject obj, GameObject other) {
		if (SuppressCollisions) {
			return;
		}
		Write("ObjectCollision", Describe(obj), Describe(other));
	}
	
	public void CenterOfMassChanged(Vector3 center, float mass) {
		Write("CenterOfMassChanged", center, mass);
	}
	
	public void EarthquakeStart(bool horizontal, float horizontalOffset, bool vertical, float verticalOffset) {
		Write("EarthquakeStart", horizontal, horizontalOffset, vertical, verticalOffset);
	}
	
	public void EarthquakeEnd() {
		Write("EarthquakeEnd");
	}
	
	public void ComparisonSelection(string tower) {
		Write("ComparisonSelection", tower);
	}
	
	public void BlocksRemaining(int blocks) {
		Write("BlocksRemaining", blocks);
	}
	
	public void FinalState(string state) {
		Write("FinalState", state);
	}
	
	public void EndState(bool won) {
		Write("EndState", won);
	}
	
	public void ButtonClicked(string button) {
		Write("ButtonClicked", button);
	}
	
	private string Describe(GameObject obj) {
		// Gives the name, tag, position and z rotation to one decimal, joined with spaces, so one
		// object fills one tab column.
		return obj.name + " " + obj.tag + " " + obj.transform.position + " " + obj.transform.eulerAngles.z.ToString("0.0");
	}
	
	private void Write(string eventName, params object[] values) {
		// CreateDirectory does nothing if the folder already exists, so every write may call it.
		string directory = Application.dataPath + "/Logs/";
		Directory.CreateDirectory(directory);
		// Elapsed seconds are written to two decimals, formatted in the current culture.
		string line = (Time.time - startTime).ToString("0.00") + "\t" + UserID + "\t" + Application.loadedLevelName + "\t" + eventName;
		foreach (object value in values) {
			line += "\t" + value;
		}
		// The file name holds the session start to the millisecond, so each SessionStart begins a
		// new file; every write opens, appends to and closes it.
		File.AppendAllText(directory + sessionStart.ToString("yyyy-MM-dd_HH-mm-ss-fff") + ".log", line + Environment.NewLine);
	}
}

using UnityEngine;

/// <summary>
/// Treats every child transform as a checkpoint; each child must carry a CheckPointTrigger or the
/// loops below throw.
/// </summary>
public class CheckPointList : MonoBehaviour {
	
	private int numberOfCheckPoints;
	private bool _reachAllCheckPoints = false;
	private int reachPointCount;
	
	public bool reachAllCheckPoints {
		get {
			return _reachAllCheckPoints ;
		}	
	}
	
	// Use this for initialization
	void Start () {
		// count number of child, easier to get children tranf to work with 
		numberOfCheckPoints = this.transform.childCount;
	}
	
	/// <summary>
	/// The count is rebuilt from scratch on every call, so reachAllCheckPoints reflects only the
	/// current charged states.
	/// </summary>
	public void CountReachingPoints () {
		// only added to the count when this method calls
		// This is the trigger from the Goal class Update method 
		reachPointCount = 0;
		// foreach, actually works on collences to for into its element 
		foreach(Transform tr in this.transform) {
			// for each child go to there trigger script and see if it is reached or not 
			if ( tr.GetComponent<CheckPointTrigger>().charged ) {
				// count how many reached
				reachPointCount++;
			}
			
		}
		
		// this boolean will be check in the Goal class methods CheckPointsReach
		if (reachPointCount == numberOfCheckPoints) {
			_reachAllCheckPoints = true;
		} else {
			_reachAllCheckPoints = false;
		}
	}
	/// <summary>
	/// Charged checkpoints draw a bolt to the spaceship; uncharged ones turn to the missing colour.
	/// </summary>
	public void ChargingEffect() {
		foreach(Transform tr in this.transform) {
			// for each child go to there trigger script and see if it is reached or not 
			if ( tr.GetComponent<CheckPointTrigger>().charged ) {
				tr.GetComponent<CheckPointTrigger>().ChargeUFO();
			} else {
				tr.GetComponent<CheckPointTrigger>().MissingCheckPointEffect();
			}
			
		}
	}
	
	/// <summary>
	/// Undoes ChargingEffect: removes bolts from charged checkpoints and restores colours on the
	/// others.
	/// </summary>
	public void UnchargedEffect() {
		foreach(Transform tr in this.transform) {
			// for each child go to there trigger script and see if it is reached or not 
			if ( tr.GetComponent<CheckPointTrigger>().charged ) {
				tr.GetComponent<CheckPointTrigger>().UnchargeUFO ();
			} else {
				tr.GetComponent<CheckPointTrigger>().ResetCheckPointColor ();
			}
			
		}
	}
	
	public void UpdateAllZipStartPositions () {
		foreach(Transform tr in this.transform) {
			// for each child go to there trigger script and see if it is reached or not 
			if ( tr.GetComponent<CheckPointTrigger>().charged ) {
				tr.GetComponent<CheckPointTrigger>().UpdateZipStartPosition ();
			}
			
		}
	}
}

/*
 * Computes the mass-weighted centre of all Tower-tagged rigidbodies on request, and logs the last
 * result every frame once the Goal status leaves NONE.
 */
using UnityEngine;

public class CenterOfMassInGame : MonoBehaviour {
	
	public bool DataCollection = false;
	
    public Vector3 MassCenter;
	public float SumOfMass;
	private GameObject indicater;
	private GameObject[] Tower;
	private Goal goalRef;
	
	void Start ()
	{
		goalRef = GameObject.Find("Goal").GetComponent<Goal>();
	}
	
	void Update()
	{
		if (goalRef.GetGoalStatus()!=GoalStatus.NONE)
		{
			LogData();
		}
	}
	 
	public void GetCenterOfMass()
	{
		Tower=GameObject.FindGameObjectsWithTag("Tower");
	    MassCenter=Vector3.zero;
	    SumOfMass=0;
	    if(Tower.Length>0)
		{
			foreach(GameObject ob in Tower)
			{
				MassCenter += ob.rigidbody.worldCenterOfMass * ob.rigidbody.mass;
				SumOfMass += ob.rigidbody.mass;
			}
			// Masses 1 and 3 at x=0 and x=4 give (0+12)/4 = 3; with no Tower objects both values
			// stay zero.
			MassCenter/=SumOfMass;
		}
	}
	
	private void LogData() {
		Logger.Instance.CenterOfMassChanged(MassCenter, SumOfMass);
	}
}

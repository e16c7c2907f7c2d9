/// <summary>
/// Click vanish.cs
/// Detaches a clicked tower block so it can be moved again
/// </summary>
using UnityEngine;

public class ClickVanish : MonoBehaviour {
	
	bool isSelected;
	GameObject objectSelected;
	RaycastHit hit;
	RaycastHit hit2;
	Ray ray;
	Ray ray2;
 	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		MouseControl();
		
	}
	
	/// <summary>
	/// Each left press clears the selection and casts a ray from the main camera through the
	/// cursor, up to 200 units. Only a Tower-tagged hit is selected, and its collider is turned
	/// off.
	/// </summary>
	void MouseControl()
	{
		if (Input.GetMouseButtonDown (0)) {
			objectSelected = null;
			isSelected = false;
		    ray=Camera.main.ScreenPointToRay(Input.mousePosition);
			if(Physics.Raycast(ray.origin,ray.direction,out hit,200f))
			{
				if(hit.collider.gameObject.tag=="Tower")
				{
					objectSelected = hit.collider.gameObject;
					objectSelected.collider.enabled = false;
				}
				
			}
			
			
			if(objectSelected!= null){			
				isSelected = true;
			}
		}


		if (isSelected){
			OnMouseMove();
		} 
	}
	
	/// <summary>
	/// Runs every frame while a selection holds. The block leaves Tower.TowerBlocks tagged Blocks,
	/// gains Move once, and loses its Rigidbody and ClickVanish.
	/// </summary>
	void OnMouseMove()
	{
		objectSelected.tag = "Blocks";
		Tower.TowerBlocks.Remove(objectSelected);
		if(objectSelected.GetComponent ("Move")==null)
		{
			objectSelected.AddComponent("Move");
		}
		Destroy(objectSelected.GetComponent ("Rigidbody"));
		Destroy(objectSelected.GetComponent ("ClickVanish"));
 
	}
		
	
}

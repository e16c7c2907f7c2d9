/*
 * Builds the block menu and counts what remains. typeOfItems, numberOfItems and spawnPositions are
 * parallel arrays read at one index. Awake spawns the counted copies as kinematic objects listed
 * in itemsOnMenu, and ChangeNumber adjusts a count when a block is dropped or returned.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewInventory : MonoBehaviour {

    public int[] numberOfItems;
	public GameObject[] typeOfItems;
	public Vector3[] spawnPositions;
	public List<GameObject> itemsOnMenu;


	void Awake(){
		// A length mismatch is only logged; spawning still goes on.
		if (typeOfItems.Length != spawnPositions.Length)
		{
			Debug.LogError("Please specify the corresponding spawning positions of blocks in the inspector!");
		}
		
		itemsOnMenu = new List<GameObject>();
		for (uint i = 0; i < typeOfItems.GetLength(0); i++)
		{
			for (uint j = 0; j < numberOfItems[i]; j++)
			{			
				// Copies get a two-digit suffix below ten: prefab Cube gives Cube01 to Cube09,
				// then Cube10.
				GameObject newTypeOfItems
					= (GameObject)Instantiate(typeOfItems[i], spawnPositions[i], Quaternion.identity);

				// init rigidbody
                newTypeOfItems.rigidbody.isKinematic =  true;

				// uniform naming rule in the hierarchy
				if (j < 9) // add an zero in the ahead
					newTypeOfItems.name = typeOfItems[i].name + "0" + (j+1).ToString();
				else // without zero
					newTypeOfItems.name = typeOfItems[i].name + (j+1).ToString();
				
				// add spawn icon to list
				itemsOnMenu.Add(newTypeOfItems);

            }
		}
		
		if(LogData.flag){
			LogData.Instance.LoginDataSwitch();
		}
	}
		
	void Update () {

    }
	
	/// <summary>
	/// Uses the first prefab whose name appears in go.name. A drop lowers its count but not below
	/// zero. A return resets the block to its spawn pose, makes it kinematic, passes Blocks to a
	/// Tower's BlockCollision, and re-lists it.
	/// </summary>
	public void ChangeNumber(GameObject go, bool drop, string tag){

		for (uint i = 0; i < typeOfItems.GetLength(0); i++){
			if (go.name.Contains(typeOfItems[i].name)){
                if (drop){
					if (numberOfItems[i] > 0) {
						numberOfItems[i]--;
					}
					break;
				}
				else {
					// reset the block positions and states;
					go.transform.position = spawnPositions[i];
					go.transform.rotation = Quaternion.identity;
					go.rigidbody.isKinematic = true;
					if (go.tag == "Tower")
						go.GetComponent<BlockCollision>().changeStatus("Blocks");

					// add the block back to menu
					itemsOnMenu.Add(go);
					numberOfItems[i]++;
					break;
				}
			}
		}
	}
}

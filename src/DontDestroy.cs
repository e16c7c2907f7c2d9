/*
 * Marks this component's object to survive scene loads once Start runs.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour {
	void Start(){
		DontDestroyOnLoad(this);
	}
}

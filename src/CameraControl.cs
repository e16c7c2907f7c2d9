/*
 * Camera component whose Start and Update hooks contain no code.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour {  
    void Start() {   
	}
	
	void Update() {
	}
	
}

using UnityEngine;

public class NeverComeBack : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Runs on the first frame, so the scene holding this only passes through to the main menu.
		Application.LoadLevel("Menu_Main");
	}
}

/*
 * Component holding a public tier and level number; its Start and Update do nothing.
 */
using UnityEngine;

public class LevelInfo : MonoBehaviour {
	public int Tier;
	public int Level;

	void Start () {
	
	}
	
	void Update () {
	
	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This class records the blocks in a tower.
/// It currently only records the blocks in the tower to the logger to create test files.
/// </summary>
[AddComponentMenu("FinalLogger/Test/Tower")]
public class Tower : MonoBehaviour {

	/// <summary>
	/// Static, so every Tower shares one list; each Start replaces it, which drops any blocks
	/// recorded earlier.
	/// </summary>
	private static List<GameObject> _tower = new List<GameObject>();
	
	public static List<GameObject> TowerBlocks
	{
		get{return _tower;}
	}
	
	// Use this for initialization
	void Start () 
	{
		_tower = new List<GameObject>();
	}
}

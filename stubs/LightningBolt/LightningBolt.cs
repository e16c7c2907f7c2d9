// Stands in for the outside lightning effect script (particles drawn between this object and its
// target). It keeps the target and draws nothing.
using UnityEngine;

public class LightningBolt : MonoBehaviour {
	public Transform target;
}

/*
 * Marks a spawn point with an on/off flag and, when drawGizmo is set, draws a green wire sphere of
 * radius 1 there in the Scene view.
 */
using UnityEngine;

public class IsSpawnpointEnabled : MonoBehaviour {
    public bool isEnabled = true;
    public bool drawGizmo = false;
	private Transform target;
	// Use this for initialization
	void Start () {
		target = GameObject.FindGameObjectWithTag("Player").transform;
		tr = transform;
	}

	private Transform tr;
	void OnDrawGizmos () {
		if (drawGizmo) {
			Gizmos.color = Color.green;
			Gizmos.DrawWireSphere(transform.position,1f);
		}
	}
}

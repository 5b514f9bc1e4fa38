/*
 * When the player leaves the trigger, this moves them by the offset from this portal to
 * exitPortal.
 */
using UnityEngine;

public class TrigPortal : MonoBehaviour {

	public GameObject exitPortal;
	public Vector3 directional = Vector3.zero;
	
	void OnTriggerExit(Collider info) {
		if (info.tag != "Player") {
			return;
		}
		
		// Only exits on the side that directional points to teleport; with directional left at
		// zero the dot product is 0, so every exit teleports.
		if (Vector3.Dot(info.gameObject.transform.position - transform.position, directional) < 0) {
			return;
		}

		info.gameObject.transform.position = info.gameObject.transform.position + (exitPortal.transform.position - transform.position);
	}
}

/*
 * Removes target's TrigPortal component if the player enters while holding Sprint.
 */
using UnityEngine;

public class TrigOnSprintDestroy : MonoBehaviour {

	public GameObject target;
	
	void OnTriggerEnter(Collider info) {
		if (info.tag != "Player") {
			return;
		}

		if (Main.keys.GetKey("Sprint")) {
		    Destroy(target.GetComponent<TrigPortal>());
		}
	}
}

/*
 * When the player enters, this activates obsToEnable and then deactivates obsToDisable, so an
 * object in both lists ends up inactive.
 */
using UnityEngine;

public class TrigSectionChange : MonoBehaviour {

    public GameObject[] obsToDisable;
    public GameObject[] obsToEnable;
	
	void OnTriggerEnter(Collider info) {
		if (info.tag != "Player") {
			return;
		}

		foreach (GameObject go in obsToEnable) {
		    go.SetActive(true);
		}
		
		foreach (GameObject go in obsToDisable) {
		    go.SetActive(false);
		}
		
	}
}

/*
 * When the player enters, this switches the flashLight child of the player's view on (ON) or off
 * (OFF); TOGGLE leaves it as it is.
 */
using UnityEngine;

public class TrigFlashLight : MonoBehaviour {

    public enum modes {OFF, TOGGLE, ON};
	public modes mode;

	void OnTriggerEnter(Collider info) {
		if (info.tag != "Player") {
			return;
		}
		
		if (mode == modes.ON) {
		    info.GetComponent<Player>().playerView.FindChild("flashLight").gameObject.SetActive(true);
		}
		else if (mode == modes.OFF) {
		    info.GetComponent<Player>().playerView.FindChild("flashLight").gameObject.SetActive(false);
		}
	}
}

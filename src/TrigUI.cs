/*
 * After the first cnt entries are skipped, each player entry freezes movement and looking and,
 * after delay seconds, shows (ON) or hides (OFF) obs; leaving the trigger gives control back.
 */
using UnityEngine;

public class TrigUI : MonoBehaviour {

	public GameObject[] obs;
	public float delay;
	public int cnt;
    public enum modes {OFF, TOGGLE, ON};
	public modes mode;

	void OnTriggerEnter(Collider info) {
		if (info.tag != "Player") {
			return;
		}
		
		if (cnt > 0) {
			cnt--;
			return;
		}
		
		info.gameObject.GetComponent<Player>().state.canMove = false;
		info.gameObject.GetComponent<Player>().state.canLookAround = false;
		Invoke("EnableUI", delay);
	}

	/// <summary>
	/// Control is restored on every exit, including exits after entries that cnt skipped.
	/// </summary>
	void OnTriggerExit(Collider info) {
		if (info.tag != "Player") {
			return;
		}

		info.gameObject.GetComponent<Player>().state.canMove = true;
		info.gameObject.GetComponent<Player>().state.canLookAround = true;
	}
	
	void EnableUI() {
		foreach (GameObject ob in obs) {
			if (mode == modes.OFF) {
			    ob.SetActive(false);
			}
			else if (mode == modes.ON) {
			    ob.SetActive(true);
			}
		}
	}
}

/*
 * The first cnt player entries are ignored; each later entry schedules the obs objects to be
 * switched off (OFF) or on (ON) after delay seconds, and TOGGLE leaves them as they are.
 */
using UnityEngine;

public class TrigObj : MonoBehaviour {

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
		
		Invoke("ToggleObj", delay);
	}
	
	void ToggleObj() {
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

/*
 * A switch that the player flips by pressing Use while inside: stateVal sets both this object's
 * material and whether target is active, and buttonLamp is lit while the player is inside.
 */
using UnityEngine;

public class TrigUseButton : MonoBehaviour {

	public bool stateVal;
	public GameObject target;
	public GameObject buttonLamp;

	public Material offMat;
	public Material onMat;
	
	/// <summary>
	/// Applies the inspector's starting stateVal so the material and target match from the first
	/// frame.
	/// </summary>
	void Start() {
		UpdateTarget();
	}
	
	void UpdateTarget() {
		if (stateVal) {
			renderer.material = onMat;
			target.SetActive(true);
		}
		else {
			renderer.material = offMat;
			target.SetActive(false);
		}
	}

	void OnTriggerEnter(Collider info) {
		if (info.tag != "Player") {
			return;
		}
		
		buttonLamp.SetActive(true);
	}
	
	void OnTriggerExit(Collider info) {
		if (info.tag != "Player") {
			return;
		}
		
		buttonLamp.SetActive(false);
	}

	void OnTriggerStay(Collider info) {
		if (info.tag != "Player") {
			return;
		}
		
		if (Main.keys.GetFilteredKey("Use", 0.3f)) {
			stateVal = !stateVal;
			UpdateTarget();
		}
	}
}

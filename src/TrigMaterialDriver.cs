/*
 * While the player stays inside, this sets the named float on target's material to the player's z
 * distance past orig times rate, clamped to the range minLvl to maxLvl.
 */
using UnityEngine;

public class TrigMaterialDriver : MonoBehaviour {

	public GameObject target;
	public GameObject orig;
	public float minLvl;
	public string prop = "_Cutoff";
	public float rate = 0.025f;
	public float maxLvl = 1.0f;
	
	void OnTriggerStay(Collider info) {
		if (info.tag != "Player") {
			return;
		}

		target.renderer.material.SetFloat(prop, Mathf.Clamp((info.gameObject.transform.position.z - orig.transform.position.z) * rate, minLvl, maxLvl));
	}
}

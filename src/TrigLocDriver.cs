/*
 * While the player stays inside, each driven object eases toward orig plus coeffs[0] plus the
 * player's offset from orig, scaled per axis by coeffs[1].
 */
using UnityEngine;

public class TrigLocDriver : MonoBehaviour {

	public GameObject[] driven;
	public Vector3[] coeffs;
	public GameObject orig;
	public float blendFac;
	public Vector3 vel = Vector3.zero;
	
	void OnTriggerStay(Collider info) {
		if (info.tag != "Player") {
			return;
		}

		foreach (GameObject go in driven) {
			Vector3 newVec = orig.transform.position + coeffs[0] + new Vector3(coeffs[1].x * (info.transform.position.x-orig.transform.position.x), coeffs[1].y * (info.transform.position.y-orig.transform.position.y), coeffs[1].z * (info.transform.position.z-orig.transform.position.z));
			// One vel is shared by all driven objects; a higher blendFac keeps more of the
			// previous motion.
			vel = blendFac * vel + (1-blendFac) * (newVec - go.transform.position);
			go.transform.position += vel;
		}
	}
}

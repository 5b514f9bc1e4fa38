/*
 * While the player stays inside, this turns each driven object toward the player's position
 * mirrored in x about the object, kept at the object's own height.
 */
using UnityEngine;

public class TrigRotDriver : MonoBehaviour {

	public GameObject[] driven;
	
	void OnTriggerStay(Collider info) {
		if (info.tag != "Player") {
			return;
		}

		foreach (GameObject go in driven) {
			go.transform.LookAt(new Vector3(2*go.transform.position.x - info.gameObject.transform.position.x, go.transform.position.y, info.gameObject.transform.position.z));
		}
	}
}

/*
 * When the player enters, this freezes movement, glides them toward endNode and fades the HUD,
 * then calls Main.FinishedLevel three seconds later.
 */
using UnityEngine;

public class LevelFinishRail : MonoBehaviour {

	public GameObject endNode;

	void OnTriggerEnter(Collider info) {
		if (info.tag != "Player") {
			return;
		}

		info.GetComponent<State>().canMove = false;
		info.GetComponent<State>().SetGlide(info.transform.position, endNode.transform.position, 5f, 0.75f);
		info.GetComponent<HUD>().SetFade(Time.time, 4f, false);
		Invoke("Finish", 3f);
	}
	
	void Finish() {
		Main.FinishedLevel();
	}

}

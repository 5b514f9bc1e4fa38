/*
 * When the player enters, this sets the world's fog target and turns the optional checkLight
 * green.
 */
using UnityEngine;

public class TrigFog : MonoBehaviour {

	public float fogTarget;
	public Light checkLight;
	
	void OnTriggerEnter(Collider info) {
		if (info.tag != "Player") {
			return;
		}
		
		Main.world.SetFogTarget(fogTarget);
		if (checkLight != null) {
			checkLight.color = Color.green;
		}
	}
}

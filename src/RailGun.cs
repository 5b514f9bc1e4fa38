using UnityEngine;

public class RailGun : MonoBehaviour {

	// once you've touched this it's yours
	public bool isPickedUp;
	public State playerState;

	// delay between each shot, seconds
	private float fireDelay = 0.5f;
	
	// Update is called once per frame
	void Update () {
		// if you're holding the gun and it's fired from the camera
		if (isPickedUp && playerState.isRailFireable && Main.keys.GetFilteredKey("Fire1", fireDelay)) {
			// The track starts at the root of the gun, which after pickup is the player.
			RailTrack.FireTrack(transform.root, playerState.railHit);
		}
	}

	public void OnTriggerEnter(Collider info) {
		if (info.tag != "Player") {return;}
		// Pickup happens once; later touches do nothing.
		if (!isPickedUp) {
			info.GetComponent<Player>().state.SetWeapon(State.weapons.RAILGUN, this.gameObject);
			isPickedUp = true;
			playerState = info.GetComponent<State>();
		}
	}


}

/*
 * Spawn that starts the player in FREE mode with its weapon and resets a returning player to its
 * own transform.
 */
using UnityEngine;

public class SpawnPoint : PlayerSource {
	
	public override void ResetPlayer(Player pl) {
	    pl.transform.position = transform.position;
	    pl.transform.rotation = transform.rotation;
		pl.ResetPlayerHyst();
	}
	
	public override void InitPlayer(Player pl) {
		pl.state.Init(State.modes.FREE, null, null, weap, true, true);
	}

}

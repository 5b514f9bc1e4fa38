/*
 * Base class for player spawns. On Start, only a spawn marked isStartingSpawn acts, and only while
 * Main.player is null: it creates the player from the "player" resource, records itself as the
 * last spawn and hands the player to the subclass's InitPlayer.
 */
using UnityEngine;

public abstract class PlayerSource : MonoBehaviour {

	public bool isStartingSpawn;
	public Vector3 spawnPos;
	public Quaternion spawnRot;
	public State.weapons weap;

	public void Start() {
		if (!isStartingSpawn || Main.player != null) {
			return;
		}
		
		GameObject startingPlayer = (GameObject)Instantiate(Resources.Load("player"), spawnPos, spawnRot);
		startingPlayer.name = "player";
		Main.player = startingPlayer.GetComponent<Player>();
		Main.player.lastSpawn = this;
		InitPlayer(Main.player);
	}
	
	public abstract void InitPlayer(Player pl);
	public abstract void ResetPlayer(Player pl);

}

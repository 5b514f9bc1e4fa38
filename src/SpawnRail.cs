/*
 * Spawn that brings the player in on a rail: it builds a track from arriveNode to entryNode,
 * glides the player toward entryNode while the HUD fades, and, when toDrop is set, detaches the
 * player and gives back control shortly afterwards.
 */
using UnityEngine;

public class SpawnRail : PlayerSource {

    public RailNode arriveNode;
    public RailNode entryNode;
    public RailTrack arriveRail;
    public bool toDrop = true;

	public override void ResetPlayer(Player pl) {
	    pl.transform.position = transform.position;
	    pl.transform.rotation = transform.rotation;
		pl.ResetPlayerHyst();
	}
	
	public override void InitPlayer(Player pl) {
		arriveRail = RailTrack.AddTrack(arriveNode, entryNode, arriveRail);
		pl.state.Init(State.modes.RAIL, null, arriveRail, weap, false, false);
		pl.state.SetGlide(spawnPos, entryNode.transform.position+0.3f*Vector3.down, 2f, 0.75f);
		pl.hud.SetFade(Time.time, 2f, true);
		if (toDrop) {
			Invoke("Detach", 2.2f);
		}
	}
	
	void Detach() {	
	    Main.player.GetComponent<State>().Detach();
	    Main.player.GetComponent<State>().canMove = true;
	    Main.player.GetComponent<State>().canLookAround = true;
	}
	
	/// <summary>
	/// Unity runs Awake before PlayerSource.Start, so spawnPos is set before the player is created
	/// there.
	/// </summary>
	void Awake() {
		// The start point lies 70% of the way from arriveNode to entryNode, lowered 0.3 units, the
		// same drop used for the glide target.
		spawnPos = 0.3f*arriveNode.transform.position + 0.7f*entryNode.transform.position + 0.3f*Vector3.down;
		spawnRot = transform.rotation;
	}

}

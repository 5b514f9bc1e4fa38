/*
 * Spawns rail nodes from a shared prefab and reports player trigger entry and exit to the player's
 * State. AddNode loads the template and node materials once, clones the template at a position,
 * gives it a random name, and starts it with no rails and derailing off.
 */
using UnityEngine;
using System.Collections.Generic;

public class RailNode : MonoBehaviour {

	public static GameObject nodeTemplate;
	public static Material nodeMat;
	public static Material curNodeMat;

	public List<RailTrack> rails;

	public bool canDerail;

	/*
	 * adds a node at a generic pos
	 */
	public static RailNode AddNode (Vector3 pos) {
		// lazy static initialization
		if (!nodeTemplate) {
			nodeTemplate = (GameObject)Resources.Load("node");
			nodeMat = (Material)Resources.Load("Materials/nodeMats/nodeMat");
			curNodeMat = (Material)Resources.Load("Materials/nodeMats/curNodeMat");
		}

		GameObject thisNode = (GameObject) Instantiate(nodeTemplate, pos, Quaternion.identity);
		// Random.Range with integers excludes the upper bound, giving names from node_1000 to
		// node_99999.
		thisNode.name = "node_" + Random.Range(1000, 100000);
		thisNode.GetComponent<RailNode>().canDerail = false;
		thisNode.GetComponent<RailNode>().rails = new List<RailTrack>();


		return thisNode.GetComponent<RailNode>();
	}



	void OnTriggerEnter(Collider info) {
		if ( info.tag != "Player") {return;}

		info.gameObject.GetComponent<Player>().state.TouchNode(this);
	}

	void OnTriggerExit(Collider info) {
		if ( info.tag != "Player") {return;}

		info.gameObject.GetComponent<Player>().state.LeaveNode();
	}
}

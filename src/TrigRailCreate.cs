using UnityEngine;

public class TrigRailCreate : MonoBehaviour {

	public enum railNetTypes {PAIRS, PATH, CLIQUE};
	//create a net of rails defined by the node list
	//pairs (one pair = one segment), path, or completely connected
	public RailNode[] nodeList;
	public railNetTypes railNetType;
	/// <summary>
	/// With several segments this holds only the last one made.
	/// </summary>
	public RailTrack createdTrack = null; //in the event you want to modify after
	public bool overWrite; //set to true if you want to go over built rails

	void OnTriggerEnter(Collider info) {
		if (info.tag != "Player") {
			return;
		}

		// Builds once unless overWrite is set, in which case every entry adds the rails again.
		if (createdTrack == null || overWrite) {
			if (railNetType == railNetTypes.PAIRS) {
				// PAIRS needs an even node count, or nodeList[i+1] runs past the end.
				for (int i=0; i < nodeList.Length; i+=2) {
					createdTrack = RailTrack.AddTrack(nodeList[i], nodeList[i+1], null);
				}
			}
			else if (railNetType == railNetTypes.PATH) {
				// n nodes give n-1 segments.
				for (int i=0; i < (nodeList.Length-1); i++) {
					createdTrack = RailTrack.AddTrack(nodeList[i], nodeList[i+1], null);
				}
			}
			else if (railNetType == railNetTypes.CLIQUE) {
				for (int i=0; i < nodeList.Length; i++) {
					// j<i adds each unordered pair once: n nodes give n(n-1)/2 segments, e.g. 4
					// give 6.
					for (int j=0; j < i; j++) {
						createdTrack = RailTrack.AddTrack(nodeList[i], nodeList[j], null);
					}
				}
			}
		}
	}
	
}

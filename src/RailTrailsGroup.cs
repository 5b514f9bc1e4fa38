using UnityEngine;

public class RailTrailsGroup : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// The whole group object, trails included, is destroyed three seconds after it starts, so
		// each trail burst is one-shot.
		Invoke ("DestroyTrails", 3f);
	}

	void DestroyTrails() {
		Destroy(gameObject);
	}

}

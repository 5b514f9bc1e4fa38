/*
 * Keeps one campaign object alive across scene loads and tracks which entry of lvls is playing,
 * loading by name or index. Awake checks for a root object named campaign_lock: the first instance
 * creates it, and later copies destroy themselves.
 */
using System;
using UnityEngine;

public class Campaign : MonoBehaviour {

	public string homeLevel;
	public string[] lvls;
	public int curLevel;

	public GameObject audioComponent;



	public string[] ListAll() {
		return lvls;
	}

	public void Load(string lvlName) {
		curLevel = Array.IndexOf(lvls, lvlName);
		Application.LoadLevel( lvls[curLevel] );
	}

	public void Load(int lvlIdx) {
		curLevel = lvlIdx;
		Application.LoadLevel( lvls[curLevel] );
	}

	public void Awake() {

		if (GameObject.Find("/campaign_lock")) {
			Destroy(gameObject);
		}
		else {

			GameObject lockGO = new GameObject();
			lockGO.name = "campaign_lock";
			DontDestroyOnLoad(lockGO);

			curLevel = 0;
			DontDestroyOnLoad(gameObject);

			/*
			 * Add music
			 */
			if (audioComponent == null)
				audioComponent = (GameObject)Instantiate(Resources.Load<GameObject>("Audio/music"));
		}
	}

	public void FinishedLevel() {

		/*
		 * Increment curLevel by one, reset if at end of array
		 * Then load level
		 */

		curLevel = curLevel + 1;

		// With three levels, finishing index 2 makes 3, which wraps back to 0.
		if (curLevel == lvls.Length) {curLevel = 0;}
		Load(curLevel);
	}



}

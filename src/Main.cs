using UnityEngine;

public class Main : MonoBehaviour {

	// static component
	public static Campaign camp;
	public static Params config;
	public static KeyMap keys;
	public static World world;
	public static Player player;

	void Awake() {

		// set static instance fields
		GameObject campGO = GameObject.Find("/campaign");
		// Without a campaign object, finishing a level quits the application instead of advancing.
		if (campGO != null) {
			camp = campGO.GetComponent<Campaign>();
		} else {
			camp = null;
		}

		config= ScriptableObject.CreateInstance<Params>();
		// Kept across loads, so a held filtered key (Restart) does not reload every frame.
		if (keys == null) keys = ScriptableObject.CreateInstance<KeyMap>();

		// Throws if the scene has no root object named world with a World component.
		world = GameObject.Find("/world").GetComponent<World>();

		// sets vsync to 1 or 0 depending on fullscreen
		if (Screen.fullScreen) {
			QualitySettings.vSyncCount = 1;
		} else {
			QualitySettings.vSyncCount = 0;
		}

	}
	
	
	void Update() {

		// tempcode quick hotkey
		if (keys.GetKey("Quit")) {
			Application.Quit();
		} else if (keys.GetFilteredKey("Restart")) { 
			Application.LoadLevel(Application.loadedLevel);
		} else if (keys.GetFilteredKey("Pause")) {
		}	
	}




	public static void RestartLevel() {
		Application.LoadLevel(Application.loadedLevel);
	}

	/*
	 * A level is finished when you get to the end structural somehow
	 */
	public static void FinishedLevel() {
		if (camp != null) {
			camp.FinishedLevel();
		} else {
			Application.Quit();
		}
	}

	/// <summary>
	/// World changes are reset before the player is moved, so the spawn sees the restored world.
	/// </summary>
	public static void ResetPlayer(Player pl) {
		// reset world changes from rails
		world.ResetWorld();
		// send player to last spawn
		pl.lastSpawn.ResetPlayer(pl);

	}
}

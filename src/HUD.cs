/*
 * Draws the railgun crosshair and a timed full-screen black fade, reading the weapon and fire
 * readiness from the State on the same object. SetFade sets the time window that OnGUI checks
 * against the current time each frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class HUD : MonoBehaviour {

	public State state;

	private Dictionary<string, Texture2D> crosshairs;
	private Rect crossHair_loc;


	// fade between levels
	public float fadeStart;
	public float fadeDuration;
	public bool isFadeIn;
	private Texture2D blankTex;



	void Awake() {
		Screen.lockCursor = true;
		Screen.showCursor = false;

		// load all crosshairs as resources
		crosshairs = new Dictionary<string, Texture2D>();
		foreach (Texture2D tex in Resources.LoadAll<Texture2D>("HUD/crosshairs")) {
			crosshairs[tex.name] = tex;
		}

		// Centres a 32 by 32 box; on a 1920 by 1080 screen it starts at (944, 524).
		crossHair_loc = new Rect(Screen.width / 2 - 16, Screen.height / 2 - 16, 32, 32);
		state = GetComponent<State>();

		// fade stuff
		blankTex = new Texture2D(1, 1, TextureFormat.ARGB32, false);
		fadeStart = Time.time - 10;
		fadeDuration = 0;
		isFadeIn = true;
	}

	public void SetFade(float startTime, float fadeLength, bool isIn) {
		fadeStart = startTime;
		fadeDuration = fadeLength;
		isFadeIn = isIn;
	}


	void OnGUI() {

		// crosshair modes
		if (state.curWeapon == State.weapons.RAILGUN) {
			Texture2D ch = crosshairs["ch_blur"];
			if (state.isRailFireable) {
				ch = crosshairs["ch_rail"];
			}
			GUI.DrawTexture(crossHair_loc, ch);
		}


		// fade over fadeDuration
		if (fadeStart < Time.time && Time.time < fadeStart + fadeDuration) {
			// Alpha climbs from 0 to 1 across the window, so halfway through a 2 second fade it is
			// 0.5; a fade-in inverts it so the black clears.
			float alpha = (Time.time - fadeStart) / fadeDuration;
			if (isFadeIn) {
				alpha = 1 - alpha;
			}
			GUI.color = new Color(0f, 0f, 0f, alpha);
			GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height), blankTex);

		}

	}

}

/*
 * Maps action names to fixed key codes and wraps Unity's Input calls by those names, while button
 * and axis lookups pass the name straight through. GetFilteredKey keeps the last accepted time for
 * each action, so a held key reports true at most once per delay.
 */
using System.Collections.Generic;
using UnityEngine;

public class KeyMap : ScriptableObject {

	private Dictionary<string, KeyCode> map;
	private Dictionary<string, float> keyTime;

	public KeyMap() {
		map = new Dictionary<string, KeyCode>();
		map.Add("MoveLt", KeyCode.A);
		map.Add("MoveRt", KeyCode.D);
		map.Add("MoveFd", KeyCode.W);
		map.Add("MoveBk", KeyCode.S);
		map.Add("Sprint", KeyCode.LeftShift);
		map.Add("Jump"  , KeyCode.Space);
		map.Add("Fire1" , KeyCode.Mouse0);
		map.Add("Use"   , KeyCode.E);

		map.Add("Pause", KeyCode.Escape);
		map.Add("Restart", KeyCode.Backspace);
		map.Add("Quit", KeyCode.Delete);

		keyTime = new Dictionary<string, float>();
	}

	/*
	 * Naive wrappers
	 */
	public bool GetKey(string code) {return Input.GetKey(map[code]);}
	public bool GetKeyDown(string code) {return Input.GetKeyDown(map[code]);}
	public bool GetKeyUp(string code) {return Input.GetKeyUp(map[code]);}
	public bool GetButton(string code) {return Input.GetButton(code);}
	public float GetAxis(string axis) {return Input.GetAxis(axis);}



	/*
	 * Satisfies quick multi key to avoid scene reloading
	 */
	public bool GetFilteredKey(string code, float delay=0.1f) {
		// With the default 0.1 delay, a key held from 1.00 s passes, is refused until 1.10 s, then
		// passes again.
		if (GetKey(code) && !(keyTime.ContainsKey(code) && Time.time < keyTime[code] + delay)) {
			keyTime[code] = Time.time;
			return true;
		} else {
			return false;
		}
	}

}

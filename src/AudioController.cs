using UnityEngine;

public class AudioController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Keeps the music object alive across level loads.
		DontDestroyOnLoad(gameObject);
	}
}

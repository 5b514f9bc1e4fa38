/*
 * Home menu drawn with immediate-mode GUI. Layout 0 shows Play, Settings and Quit; Play switches
 * to layout 1, which lists every campaign level except the home level as buttons that load it,
 * plus Back to return.
 */
using UnityEngine;

public class UIHome : MonoBehaviour {

	public int curLayout;
	
	/// <summary>
	/// The cursor is freed here while the menu exists and locked again in OnDestroy.
	/// </summary>
	public void Awake() {
	    Screen.lockCursor = false;
		Screen.showCursor = true;
	}

    private void OnGUI() {
		if (curLayout == 0) {
			GUILayout.BeginArea(new Rect(Screen.width * 0.4f, Screen.height * 0.4f, Screen.width * 0.2f, Screen.height * 0.2f));
	    	if(GUILayout.Button("Play")) {
				curLayout = 1;
			}
	    	GUILayout.Button("Settings");
	    	if(GUILayout.Button("Quit")) {
				Application.Quit();
	    	}
	    	GUILayout.EndArea();
		}
		else if (curLayout == 1) {
			GUI.BeginGroup(new Rect(Screen.width * 0.2f, Screen.height * 0.4f, Screen.width * 0.6f, Screen.height * 0.4f));
			if (GUI.Button(new Rect(0, 0, 100, 20), "Back")) {
			    curLayout = 0;
			}
			// Level buttons start 20 px in and step 120 px apart (20, 140, 260…), and the home
			// level takes no slot.
			int offset = 20;
			foreach (string item in Main.camp.ListAll()) {
				if (item == Main.camp.homeLevel) {
					continue;
				}
			    if (GUI.Button(new Rect(offset, 40, 100, 20), item)) {
			        Main.camp.Load(item);
				}
			    offset += 120;
			}
	    	GUI.EndGroup();
		}
    }
	
    public void OnDestroy() {
	    Screen.lockCursor = true;
		Screen.showCursor = false;	
	}
}

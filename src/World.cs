/*
 * Builds a starry skybox on Awake and each frame eases the fog density toward a target. InitSky
 * paints nstars random stars into each texture under Materials/skyTex, binds each texture to the
 * skyDome material under its own name and sets that material as the skybox.
 */
using UnityEngine;

public class World : MonoBehaviour {

	public float lvlFog = 0.01f;

	public int nstars = 1000;

	public Transform levelFloor;
	
	private float fogTarget;

    public Material sky;
    public int[] stars_x;
    public int[] stars_y;
    public float[] inten;
    public Texture2D[] maps_arr;
    public float[] twinkleStep;

	void Awake() {
		levelFloor = transform.FindChild("_data/floorLevel");
		InitSky();
		ResetWorld();
	}
	
	void InitSky() {
		sky = Resources.Load<Material>("Materials/skyDome");

		maps_arr = Resources.LoadAll<Texture2D>("Materials/skyTex");
		
		// The per-star arrays are flat: star k of texture i sits at index i*nstars+k.
		stars_x = new int[maps_arr.Length*nstars];
		stars_y = new int[maps_arr.Length*nstars];
		inten = new float[maps_arr.Length*nstars];
		twinkleStep = new float[maps_arr.Length*nstars];
		int scan;

		foreach (Texture2D map in maps_arr) {
			Resources.UnloadAsset(map);
		}
		
		for (int i=0; i < maps_arr.Length; i++) {
			Texture2D map = maps_arr[i];
			scan = i * nstars;
			while(scan < (i*nstars+nstars)) {
				stars_x[scan] = 512 + (int)(512*Random.Range(-1.0f,1.0f));
				stars_y[scan] = 512 + (int)(512*Random.Range(-1.0f,1.0f));
				// A rejected point does not advance scan, so each texture still gets nstars stars,
				// all outside a squared distance of 1000 from the centre (512,512).
				if (((stars_x[scan]-512)*(stars_x[scan]-512) + (stars_y[scan]-512)*(stars_y[scan]-512)) < 1000) {
				    //for central clearing to prevent moon hiding
				    continue;
				}
				inten[scan] = Random.Range(0.0f,1.0f);
				twinkleStep[scan] = Random.Range(-0.1f,0.1f);
				map.SetPixel(stars_x[scan], stars_y[scan], inten[scan]*Color.white);
				scan++;
			}
			map.Apply();
			sky.SetTexture(map.name, map);
		}
		
		RenderSettings.skybox = sky;
	}
	
	public void ResetWorld() {
		fogTarget = lvlFog;
	}
	
	public void SetFogTarget(float fogVal) {
		fogTarget = fogVal;
	}
	
	void Update() {
		float diffFog = fogTarget - RenderSettings.fogDensity;
		if (Mathf.Abs(diffFog) > 0.001f) {
			// Each frame moves 1% of the remaining gap, e.g. 0.01 toward 0.05 becomes 0.0104, and
			// stops once the gap is within 0.001.
			RenderSettings.fogDensity += 0.01f*diffFog;
		}
	}

}

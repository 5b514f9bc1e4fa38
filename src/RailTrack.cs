using UnityEngine;
using System.Collections.Generic;

public class RailTrack : MonoBehaviour {

	// keep a single low poly rail in memory and instantiate
	public static GameObject railTemplate;
	public static Material railMat;
	public static Material curRailMat;

	public List<RailNode> nodes;
	public RailNode srcNode;
	public RailNode dstNode;
	public bool canGlide;

	public void Awake() {
		// lazy assignment from prefab
		if (!railTemplate) {
			railTemplate = (GameObject)Resources.Load("rail");
			railMat = (Material)Resources.Load("Materials/rail/railMat");
			curRailMat = (Material)Resources.Load("Materials/rail/curRailMat");
		}
	}

	public static RailTrack AddTrack (RailNode src, RailNode dst, RailTrack rail=null) {

		// lazy static initialization
		if (!railTemplate) {
			railTemplate = (GameObject)Resources.Load("rail");
			railMat = (Material)Resources.Load("Materials/rail/railMat");
			curRailMat = (Material)Resources.Load("Materials/rail/curRailMat");
		}

		Vector3 posA = src.transform.position;
		Vector3 posB = dst.transform.position;
		Vector3 vecAB = posB - posA;

		// Check if link already exists
		foreach (RailTrack t1 in src.rails) {
			foreach (RailTrack t2 in dst.rails) {
				if (t1 == t2) {
					rail = t1;
					rail.AddTrailsGroup(vecAB.magnitude);
					return rail;
				}
			}
		}

		Vector3 newRailPos = posA;
		// The rail object points from src to dst, so its forward axis is the rail direction used
		// for movement.
		Quaternion newRailRot = Quaternion.LookRotation(vecAB);

		GameObject thisRail;
		if (rail == null) {
			thisRail = (GameObject) Instantiate(railTemplate, newRailPos, newRailRot);	
			thisRail.name = "rail_" + Random.Range(1000, 100000);
		} else {
			thisRail = rail.gameObject;
			thisRail.transform.position = newRailPos;
			thisRail.transform.rotation = newRailRot;
		}

		// update  refs
		rail = thisRail.GetComponent<RailTrack>();
		// Links are two-way: both nodes list the rail and the rail lists and names both end nodes.
		src.rails.Add(rail);
		dst.rails.Add(rail);
		rail.nodes.Add(src);
		rail.nodes.Add(dst);
		rail.srcNode = src;
		rail.dstNode = dst;

		// changing from box work to procedural mesh
		Mesh mesh = new Mesh();
		mesh.name = "rail";
		
		// optimal!
		float side = 0.3f; 
		// Vertex layout: two top points side apart and one bottom point, spaced delta along the
		// rail.
		float height = side*Mathf.Sqrt(3)/6;
		float delta = side; // spacing for each vert group
		// Segment count rounds up, e.g. a 1 m rail gives ceil(1/0.3) = 4 segments and 5 vertex
		// rings.
		int n = Mathf.CeilToInt(vecAB.magnitude/delta);

		// triangular extrusion, 3 strips, n
		// verts is group of 3 per extrusion point, two for the top of the rail, and one point to the bottom
		Vector3[] verts = new Vector3[3*(n+1)];

		// 6 tris per extrusion segment
		int[] tris = new int[2*3*3*n];

		// normals/uvs
		Vector3[] normals = new Vector3[3*(n+1)];
		Vector2[] uvs = new Vector2[3*(n+1)];

		for (int i = 0; i <= n; i++) {

			// verts
			verts[3*i] = 		new Vector3(-side/2, height, vecAB.magnitude*i/n);
			verts[3*i + 1] =	new Vector3( side/2, height, vecAB.magnitude*i/n);
			verts[3*i + 2] =	new Vector3(      0, -2*height, vecAB.magnitude*i/n);

			// tris
			if (i < n) {
				// Each segment joins ring i to ring i+1 with two triangles per side of the
				// triangular cross section, 18 indices in all.
				tris[18*i + 0] = 3*i + 1;
				tris[18*i + 1] = 3*i;
				tris[18*i + 2] = 3*i + 4;

				tris[18*i + 3] = 3*i + 4;
				tris[18*i + 4] = 3*i;
				tris[18*i + 5] = 3*i + 3;

				tris[18*i + 6] = 3*i;
				tris[18*i + 7] = 3*i + 2;
				tris[18*i + 8] = 3*i + 3;

				tris[18*i + 9] = 3*i + 3;
				tris[18*i + 10] = 3*i + 2;
				tris[18*i + 11] = 3*i + 5;

				tris[18*i + 12] = 3*i + 2;
				tris[18*i + 13] = 3*i + 1;
				tris[18*i + 14] = 3*i + 5;

				tris[18*i + 15] = 3*i + 5;
				tris[18*i + 16] = 3*i + 1;
				tris[18*i + 17] = 3*i + 4;
			}
			

			normals[3*i] = 		Vector3.Normalize(Vector3.up);
			normals[3*i + 1] =	Vector3.Normalize(Vector3.up);
			normals[3*i + 2] =	Vector3.down;

			// UVs alternate 0 and 1 per ring, so the texture repeats once every two rings.
			uvs[3*i] = 		new Vector2(i % 2, 0);
			uvs[3*i + 1] =	new Vector2(i % 2, 1);
			uvs[3*i + 2] =	new Vector2(i % 2, 0.5f);
		}

		mesh.vertices = verts;
		mesh.triangles = tris;
		mesh.normals = normals;
		mesh.uv = uvs;

		thisRail.GetComponent<MeshFilter>().mesh = mesh;

		// Collider spans from the start node to the end along local forward, matching the mesh.
		thisRail.GetComponent<BoxCollider>().center = new Vector3(0f, 0, vecAB.magnitude/2f);
		thisRail.GetComponent<BoxCollider>().size = new Vector3(side, side, vecAB.magnitude);


		// add a boost wave thing
		rail.AddTrailsGroup(vecAB.magnitude);

		return rail;
	}

	public void AddTrailsGroup(float dist) {
		GameObject thisTrails = (GameObject) Instantiate(Resources.Load("trailsGrp"));
		thisTrails.transform.parent = transform;
		thisTrails.transform.localPosition = Vector3.zero;
		thisTrails.transform.localRotation = Quaternion.identity;
		// The trails group is stretched along the rail by its length.
		thisTrails.transform.localScale = new Vector3(1f, 1f, dist);
	}




	/*
	 * Called from RailGun to spawn track
	 * Handles connecting existing node cases where overly intersecting or diverging
	 */
	public static void FireTrack(Transform player, RaycastHit hit) {

		/*
		 * Player click fires the rail, and you will snap to it, and then you can move around on it
		 * The goal here is to spawn a rail entity between the player and the hit point
		 */

		RailNode fireNode;

		// if there isn't an active fire node, create one at the player
		if (player.GetComponent<State>().curNode == null) {
			// When not on a node, the new start node is placed at the player and linked to the
			// rail being ridden, if any.
			fireNode = RailNode.AddNode(player.position);

			// the cur rail needs to know about it
			if (player.GetComponent<State>().curRail != null) {
				player.GetComponent<State>().curRail.nodes.Add(fireNode);
				fireNode.rails.Add(player.GetComponent<State>().curRail);
			}

		// if there is already one, use it
		} else {
			fireNode = player.GetComponent<State>().curNode;
		}

		RailNode nextNode;
		// hit rail has no associated node, create one
		if (hit.transform.GetComponent<RailNode>() == null) {
			nextNode = RailNode.AddNode(hit.point);

			// hit rail needs to know about it
			if (hit.transform.GetComponent<RailTrack>() != null) {
				hit.transform.GetComponent<RailTrack>().nodes.Add(nextNode);
				nextNode.rails.Add(hit.transform.GetComponent<RailTrack>());
			}

		// if the rail already has one, let's use it
		} else {
			nextNode = hit.transform.GetComponent<RailNode>();
		}

		AddTrack(fireNode, nextNode);
	}

	void OnTriggerEnter(Collider info) {
		// only touched by use
		if ( info.tag != "Player" ) {return ;}

		// attach player to rail if they are in a free mode
		info.gameObject.GetComponent<Player>().state.TouchRail(this);
	}

	void OnTriggerExit(Collider info) {
		// only touched by use
		if ( info.tag != "Player") {return;}

		// notify the player they're leaving this rail
		info.gameObject.GetComponent<Player>().state.LeaveRail();
	}

}

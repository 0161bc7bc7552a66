/*
 * Builds a grid mesh over the ground and fades its vertices between fogged and clear through
 * vertex colour alpha: targetAlpha means fogged, and anything lower counts as revealed. Revealers
 * register through AddRevealer and call AddVertToReveal, which either clears a vertex at once or
 * queues it for Update to fade to 0. ResetFog fades cleared vertices back up, except those that
 * the revealers' initial reveal clears again.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class FogOfWar : MonoBehaviour {
	public Material newMaterial;
	public float targetAlpha = 0.75f;
	public float alphaAnimationSpeed = 0.5f;
	public float gridSize = 3;
	public int xLength = 10;
	public int yLength = 10;
	[System.NonSerialized]
	public static float RAYCAST_HEIGHT = 50;
	/// <summary>
	/// Vertex indices still fading toward alpha 0; UniquePush keeps each index listed once.
	/// </summary>
	Array verticesToReveal = new Array();
	Mesh mesh;
	Color[] colors;
	bool resettingFog;
	Array revealedVerts = new Array();
	/// <summary>
	/// Vertices cleared at once by a quick reveal; ResetFog uses this list to keep them clear.
	/// </summary>
	Array initialRevealVerts = new Array();
	Array revealers = new Array();


	/// <summary>
	/// Casts straight down from RAYCAST_HEIGHT at the world point pos plus (x, z), against layer 10
	/// only. Returns the local offset with the hit height as y; on a miss the hit stays default, so
	/// y is 0.
	/// </summary>
	public virtual Vector3 AddVert(Vector3 pos,  float x,  float z) {
		RaycastHit hit;
		var layerMask = (1 << 10);
		Physics.Raycast(new Vector3(x + pos.x, RAYCAST_HEIGHT, z + pos.z), -Vector3.up, out hit, Mathf.Infinity, layerMask);
		return new Vector3(x, hit.point.y, z);
	}


	// Use this for initialization
	public virtual void Start () {
		gameObject.AddComponent("MeshFilter");
		gameObject.AddComponent("MeshRenderer");
		mesh = (GetComponent(typeof(MeshFilter)) as MeshFilter).mesh;
		mesh.Clear();
		
		Array newVerts = new Array();
		var pos = transform.position;
		
		// Vertex (x, z) lands at index x + z * xLength, so with xLength 10 the vertex at x 2, z 1
		// is index 12.
		for(int z = 0; z < yLength; z++)
			for(int x = 0; x < xLength; x++)
				newVerts.Push(AddVert(pos, x * gridSize, z * gridSize));
		
		
		mesh.vertices = (Vector3[])newVerts.ToBuiltin(typeof(Vector3));
		
		
		Vector2[] newUV = new Vector2[newVerts.length];
		
		for(int i = 0; i < newUV.Length; i++) {
			Vector3 tmp = (Vector3)newVerts[i];
			newUV[i] = new Vector2(tmp.x, tmp.z);
		}
		
		mesh.uv = newUV;
		
		Array newTriangles = new Array();
		
		// Each cell gives two triangles, so a 10 by 10 grid yields 162. For the cell at x 0, z 0
		// with xLength 10 they are (0, 10, 11) and (0, 11, 1).
		for(int z = 0; z < yLength - 1; z++) {
			for(int x = 0; x < xLength - 1; x++) {
				var baseIndex = x + (z * xLength);
				var nextBaseIndex = x + ((z + 1) * xLength);
				
				newTriangles.Push(baseIndex);
				newTriangles.Push(nextBaseIndex);
				newTriangles.Push(nextBaseIndex + 1);
				
				newTriangles.Push(baseIndex);
				newTriangles.Push(nextBaseIndex + 1);
				newTriangles.Push(baseIndex + 1);
			}
		}
		
		mesh.triangles = (int[])newTriangles.ToBuiltin(typeof(int));
		
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		
		var verts = mesh.vertices;
		colors = new Color[verts.Length];
		
		for(int i = 0; i < verts.Length; i++) {
			colors[i] = new Color(0,0,0,targetAlpha);
		}
		
		mesh.colors = colors;
		renderer.castShadows = false;
		renderer.receiveShadows = false;
		
		renderer.material = newMaterial;
		gameObject.AddComponent("MeshCollider");
		MeshCollider mc = (MeshCollider)GetComponent(typeof(MeshCollider));
		mc.sharedMesh = mesh;
	}
	
	/// <summary>
	/// Linear scan with object.Equals, so boxed vertex indices match by value.
	/// </summary>
	public virtual void UniquePush(Array arr, object elementToAdd) {
		bool keepElement = true;
		for(int i = 0; i < arr.length; i++) {
			if(object.Equals(arr[i], elementToAdd)) {
				keepElement = false;
				break;
			}
		}
		if(keepElement) {
			arr.Push(elementToAdd);
		}
	}
	
	/// <summary>
	/// A quick reveal drops a fully fogged vertex straight to 0 and uploads the colours. Otherwise
	/// a vertex that is already clear is skipped, and any other vertex is queued for Update to
	/// fade.
	/// </summary>
	public virtual void AddVertToReveal(int vertIdx, bool quickReveal) {
		if(quickReveal) {
			if(colors[vertIdx].a >= targetAlpha) {
				colors[vertIdx].a = 0;
				mesh.colors = colors;
			}
			UniquePush(initialRevealVerts, vertIdx);
		}
		else {
			if(colors[vertIdx].a <= 0)
				return;
			UniquePush(verticesToReveal, vertIdx);
		}
	}
	
	public virtual bool IsVertRevealed(int vertIdx) {
		return colors[vertIdx].a < targetAlpha;
	}

	// Update is called once per frame
	public virtual void Update () {
		// Taken before the loops, so the frame in which the last vertex finishes fading is uploaded.
		bool changed = verticesToReveal.length > 0  ||  resettingFog;
		if(verticesToReveal.length > 0) {
			for(var a = 0; a < verticesToReveal.length; a++) {
				object vert = verticesToReveal[a];
				// At speed 0.5, a vertex starting at 0.75 reaches 0 after 1.5 seconds.
				colors[(int)vert].a -= alphaAnimationSpeed*Time.deltaTime;
				if(colors[(int)vert].a <= 0) {
					verticesToReveal.RemoveAt(a);
					if(!resettingFog)
						UniquePush(revealedVerts, vert);
					
					// Decrement a since an element was removed from the array.
					a--;
					
					// Is there any chance that a will go out of bounds?
					if(a <= -1)
						a = 0;
				}
			}
		}
		if(resettingFog) {
			if(revealedVerts.length == 0) {
				resettingFog = false;
			}
			else {
				for(var a = 0; a < revealedVerts.length; a++) {
					object vert = revealedVerts[a];
					colors[(int)vert].a += alphaAnimationSpeed*Time.deltaTime;
					if(colors[(int)vert].a >= targetAlpha) {
						revealedVerts.RemoveAt(a);
						
						// Decrement since an element was removed from the array.
						a--;
						
						// Is there any chance that a will go out of bounds?
						if(a <= -1)
							a = 0;
					}
				}
			}
		}
		
		if(changed) {
			mesh.colors = colors;
		}
	}
	
	/// <summary>
	/// Order matters here. The old quick-reveal set is cleared before the revealers rerun
	/// InitialReveal, so afterwards it holds only the vertices seen from their current positions.
	/// Those are then taken out of revealedVerts so they stay clear while the rest fade back.
	/// </summary>
	public virtual void ResetFog () {
		foreach(var vert in initialRevealVerts)
			UniquePush(revealedVerts, vert);
		initialRevealVerts.Clear();
		foreach(var revealer in revealers) {
			var r = (FogOfWarRevealer)revealer;
			r.InitialReveal();
		}
		foreach(var vert in initialRevealVerts) {
			for(var v = 0; v < revealedVerts.length; v++) {
				if(object.Equals(revealedVerts[v], vert)) {
					revealedVerts.RemoveAt(v);
					// Decrement since an element was removed from the array.
					v--;
					
					// Is there any chance that a will go out of bounds?
					if(v <= -1)
						v = 0;
				}
			}
		}
		resettingFog = true;
	}
	
	public virtual void AddRevealer(FogOfWarRevealer r) {
		UniquePush(revealers, r);
	}
	
	public virtual void OnGUI() {
		if(GUI.Button(new Rect(10, 60, 110, 20), !resettingFog? "Reset Fog" : "Resetting Fog...")) {
			if(!resettingFog)
				 ResetFog();
		}
	}
}

/*
 * Hides or shows this object each frame according to the fog under it: a ray cast down at its
 * position onto layer 8 finds the fog triangle it hits.
 */
using UnityEngine;

[System.Serializable]
public class FogOfWarEnemy : MonoBehaviour {
	public GameObject fogOfWar;
	Mesh fogOfWarMesh;
	FogOfWar fogOfWarScript;
	
	
	// Use this for initialization
	public virtual void Start () {
		fogOfWarMesh = (fogOfWar.GetComponent(typeof(MeshFilter)) as MeshFilter).mesh;
		fogOfWarScript = (fogOfWar.GetComponent(typeof(FogOfWar)) as FogOfWar);
	}
	
	public virtual void HideOrShow() {
		var CHARx = transform.position.x;
		var CHARz = transform.position.z;
		
		RaycastHit hit;
		var layerMask = (1 << 8);
		
		Debug.DrawRay(new Vector3(CHARx, FogOfWar.RAYCAST_HEIGHT, CHARz), -Vector3.up * FogOfWar.RAYCAST_HEIGHT);
		// On a miss nothing is sent, so visibility stays as it was.
		if(Physics.Raycast(new Vector3(CHARx, FogOfWar.RAYCAST_HEIGHT, CHARz), -Vector3.up, out hit, Mathf.Infinity, layerMask)) {
			var col = (hit.collider as MeshCollider);
			if(col == null  ||  col.sharedMesh == null)
				return;
			
			var meshTris = fogOfWarMesh.triangles;
			int i1 = meshTris[hit.triangleIndex * 3 + 0];
			int i2 = meshTris[hit.triangleIndex * 3 + 1];
			int i3 = meshTris[hit.triangleIndex * 3 + 2];
			
			// Show is sent only when all three vertices are revealed. SendMessage calls the method
			// on every component of this GameObject, such as MeshShowHide.
			if(fogOfWarScript.IsVertRevealed(i1)  &&  fogOfWarScript.IsVertRevealed(i2)  &&  fogOfWarScript.IsVertRevealed(i3))
				SendMessage("Show");
			else
				SendMessage("Hide");
		}
	}
	// Update is called once per frame
	public virtual void Update () {
		HideOrShow();
	}
}

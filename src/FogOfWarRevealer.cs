/*
 * Clears fog around this object. On Start it registers with the FogOfWar and quick-reveals its
 * surroundings; after that, roughly once a second, it samples a ring of radius revealerRange and
 * queues those vertices for fading. Each sample clears a triangle only when nothing on layers 0 or
 * 10 blocks the line from the raised eye point.
 */
using UnityEngine;

[System.Serializable]
public class FogOfWarRevealer : MonoBehaviour {
	public float revealerRange = 1;
	
	public GameObject fogOfWar;
	Mesh fogOfWarMesh;
	FogOfWar fogOfWarScript;
	
	public float LOSHeight = 5;
	[System.NonSerialized]
	public static float INITIAL_REVEALER_CIRCLE_SMOOTHNESS = 0.1f;
	[System.NonSerialized]
	public static float REVEALER_CIRCLE_SMOOTHNESS = 4.75f;
	public float updateTime;
	
	
	// Use this for initialization
	public virtual void Start () {
		fogOfWarMesh = (fogOfWar.GetComponent(typeof(MeshFilter)) as MeshFilter).mesh;
		fogOfWarScript = (fogOfWar.GetComponent(typeof(FogOfWar)) as FogOfWar);
		fogOfWarScript.AddRevealer(this);

		InitialReveal();
	}
	
	public virtual void InitialReveal() {
		var CHARx = transform.position.x;
		var CHARz = transform.position.z;
		RevealFogOFWarAt(CHARx, CHARz, true);
		
		float angle;
		// Rings step by 5, so with the default revealerRange of 1 only range 0 runs, and all 63
		// angle samples (0 to 6.2) hit the centre point.
		for(float range = 0; range <= revealerRange; range += 5) {
			for(angle = 0; angle <= 2 * Mathf.PI; angle += INITIAL_REVEALER_CIRCLE_SMOOTHNESS) {
				RevealFogOFWarAt(CHARx + Mathf.Cos(angle) * range, CHARz + Mathf.Sin(angle) * range, true);
			}
		}
	}
	
	// Update is called once per frame
	public virtual void Update () {
		float angle;
		updateTime = updateTime + Time.deltaTime;
		if (updateTime > 1)
		{
		var CHARx = transform.position.x;
		var CHARz = transform.position.z;
		
		
		
		// Steps of 1 radian give 7 samples, at angles 0 to 6; updateTime is reset once, after this
		// loop.
		for(angle = 0; angle <= 2 * Mathf.PI; angle += 1)
			RevealFogOFWarAt(CHARx + Mathf.Cos(angle) * revealerRange, CHARz + Mathf.Sin(angle) * revealerRange, false);
			updateTime = 0;
		}
	}
	
	public virtual void RevealFogOFWarAt(float x, float z, bool quickReveal) {
		RaycastHit hit;
		var layerMask = (1 << 8);
		
		Debug.DrawRay(new Vector3(x, FogOfWar.RAYCAST_HEIGHT, z), -Vector3.up * FogOfWar.RAYCAST_HEIGHT);
		if(Physics.Raycast(new Vector3(x, FogOfWar.RAYCAST_HEIGHT, z), -Vector3.up, out hit, Mathf.Infinity, layerMask)) {
			var col = (hit.collider as MeshCollider);
			if(col == null  ||  col.sharedMesh == null)
				return;
			
			var selfPos = transform.position + new Vector3(0, LOSHeight, 0);
			// The line of sight aims 3 units above the ground hit and stops at its distance, so
			// objects beyond that point do not block it.
			var raycastOfHitPoint = (hit.point + new Vector3(0, 3, 0)) - selfPos;
			var rayRange = raycastOfHitPoint.magnitude;
			raycastOfHitPoint.Normalize();
			
			RaycastHit backHit;
			layerMask = (1 << 0 | 1 << 10);
			if(Physics.Raycast(selfPos, raycastOfHitPoint, out backHit, rayRange, layerMask)) {
				Debug.DrawRay(selfPos, raycastOfHitPoint*rayRange, Color.red);
				return;
			}
			else {
				Debug.DrawRay(selfPos, raycastOfHitPoint*rayRange, Color.green);
			}
			
			var meshTris = fogOfWarMesh.triangles;
			int i1 = meshTris[hit.triangleIndex * 3 + 0];
			int i2 = meshTris[hit.triangleIndex * 3 + 1];
			int i3 = meshTris[hit.triangleIndex * 3 + 2];
			
			fogOfWarScript.AddVertToReveal(i1, quickReveal);
			fogOfWarScript.AddVertToReveal(i2, quickReveal);
			fogOfWarScript.AddVertToReveal(i3, quickReveal);
		}
	}
}

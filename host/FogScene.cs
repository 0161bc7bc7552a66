// The Fog scene: the fog-of-war scripts over a patch of ground, with a unit that
// reveals, an enemy that hides under the fog, a wall that blocks the line of sight, and the
// material test cube.
using UnityEngine;

public static partial class Scenes {
	public static void BuildFog() {
		Cam("Main Camera", new Vector3(13.5f, 60, 13.5f), 15);

		// Ground on layer 10, top face at height 0, under the whole fog grid (10 x 10 vertices, 3 apart).
		GameObject ground = Obj("Ground", new Vector3(13.5f, -0.5f, 13.5f), null, 10);
		ground.transform.localScale = new Vector3(30, 1, 30);
		ground.AddComponent<BoxCollider>();

		GameObject fog = Obj("FogOfWar", new Vector3(0, 0, 0), null, 8);
		FogOfWar fogOfWar = fog.AddComponent<FogOfWar>();
		fogOfWar.gridSize = 3;
		fogOfWar.xLength = 10;
		fogOfWar.yLength = 10;

		// A wall on layer 0, taller than the line of sight (5 over the unit, 3 over the fog).
		GameObject wall = Obj("Wall", new Vector3(22, 4, 5), null, 0);
		wall.transform.localScale = new Vector3(1, 8, 8);
		wall.AddComponent<BoxCollider>();
		wall.AddComponent<MeshRenderer>();

		GameObject revealer = Obj("Revealer", new Vector3(4, 0, 4));
		revealer.AddComponent<MeshRenderer>();
		FogOfWarRevealer fogOfWarRevealer = revealer.AddComponent<FogOfWarRevealer>();
		// A multiple of InitialReveal's 5-unit rings, so the edge Update samples is also in the
		// initial reveal and a Reset Fog leaves it clear (else it is refogged and revealed at the
		// same rate, and the reset never ends).
		fogOfWarRevealer.revealerRange = 10;
		fogOfWarRevealer.fogOfWar = fog;

		GameObject enemy = Obj("Enemy", new Vector3(17, 0, 11));
		enemy.AddComponent<MeshRenderer>();
		enemy.AddComponent<MeshShowHide>();
		enemy.AddComponent<FogOfWarEnemy>().fogOfWar = fog;

		GameObject cube = Obj("Cube", new Vector3(35, 0.5f, 5));
		cube.AddComponent<MeshRenderer>();
		cube.AddComponent<BoxCollider>();
		Obj("TestMaterialChanger", Vector3.zero).AddComponent<TestMaterialChanger>().cube = cube;
	}
}

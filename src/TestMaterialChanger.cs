/*
 * Each frame this polls keys: Q spawns a copy of a prefab loaded from Resources, while A and Z
 * swap the assigned cube's material between two Resources materials.
 */
using UnityEngine;

public class TestMaterialChanger : MonoBehaviour {

    public GameObject cube;
    /// <summary>
    /// Each Q press overwrites this reference, so only the most recent spawned copy is kept.
    /// </summary>
    private GameObject _instantiatedGameObject;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    if(Input.GetKeyDown(KeyCode.Q))
        {
            _instantiatedGameObject = Instantiate(Resources.Load("Test/CubeTest")) as GameObject;
        }

        if (Input.GetKeyDown(KeyCode.A))
        {
            var mat = Resources.Load("material/ground 1") as Material;
            // Assigning sharedMaterial avoids creating a per-renderer material copy, as reading
            // renderer.material would.
            cube.renderer.sharedMaterial = mat;
        }
        if (Input.GetKeyDown(KeyCode.Z))
        {
            var mat = Resources.Load("material/swamp 1") as Material;
            cube.renderer.sharedMaterial = mat;
        }
	}
}

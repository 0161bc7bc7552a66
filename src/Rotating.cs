using UnityEngine;

public class Rotating : MonoBehaviour {

    // Update is called once per frame
    void Update()
    {
        // Turns about the world z axis at 3 degrees per second.
        transform.RotateAround(new Vector3(0, 0, 1), 3 * Time.deltaTime);
    }
}

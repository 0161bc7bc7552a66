/*
 * Sways the object with small world-space rotations each frame. Each instance gets a random speed
 * offset, so objects with this component drift out of step.
 */
using UnityEngine;

public class TreesAnimation : MonoBehaviour 
{
    static float Amplitude = 0.1f;
    static float Speed = 0.03f;

	void Start () 
    {
        startOffsetX = Random.value * Speed;
        startOffsetY = Random.value * Speed;
	}
	
    float startOffsetX;
    float startOffsetY;

	// Update is called once per frame
	void Update () 
    {
        // PingPong returns 0 to Amplitude, and subtracting half gives -0.05 to 0.05 degrees, which
        // is added every frame.
        var x = Mathf.PingPong(Time.time * (Speed + startOffsetX), Amplitude) - Amplitude * 0.5f;
        var z = Mathf.PingPong(Time.time * (Speed + startOffsetY) , Amplitude) - Amplitude * 0.5f;

        transform.Rotate(x, 0, z, Space.World);
	}
}

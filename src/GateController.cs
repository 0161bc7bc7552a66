using UnityEngine;
using System.Collections;

/// <summary>
/// On the "Gate" object of a gate cell. Open swings the gate aside about its upright axis; the
/// cell model is swapped by GateCell, so the gate is passable at once.
/// </summary>
public class GateController : MonoBehaviour
{
    private const float OpenAngle = 90f;
    private const float OpenSpeed = 120f;

    public void Open()
    {
        StartCoroutine(Swing());
    }

    /// <summary>
    /// Turns by OpenSpeed degrees a second until OpenAngle is reached; the last step is cut short
    /// so the gate stops exactly at OpenAngle.
    /// </summary>
    private IEnumerator Swing()
    {
        float angle = 0f;
        while (angle < OpenAngle)
        {
            float step = Mathf.Min(OpenSpeed * Time.deltaTime, OpenAngle - angle);
            transform.Rotate(0f, step, 0f);
            angle += step;
            yield return null;
        }
    }
}

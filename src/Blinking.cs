using UnityEngine;

/// <summary>
/// Blinks the renderer on its object (e.g. a button's sprite) while active: on and off every
/// period seconds. Turned off, the renderer stays shown.
/// </summary>
public class Blinking : MonoBehaviour
{
    [SerializeField]
    private float period = 0.5f;

    private bool _isActive;

    public bool IsActive
    {
        get
        {
            return _isActive;
        }
        set
        {
            _isActive = value;
            renderer.enabled = true;
        }
    }

    void Update()
    {
        if (_isActive)
        {
            renderer.enabled = Time.time % (period * 2) < period;
        }
    }
}

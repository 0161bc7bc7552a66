using UnityEngine;

/// <summary>
/// Project base component: subclasses release what they hold in dealloc, which runs when the
/// component is destroyed.
/// </summary>
public class BaseBehaviour : MonoBehaviour, IDealloc
{
    public virtual void Start()
    {
    }

    public virtual void dealloc()
    {
    }

    protected void OnDestroy()
    {
        dealloc();
    }
}

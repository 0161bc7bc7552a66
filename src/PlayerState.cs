using UnityEngine;

/// <summary>
/// A state of the player's avatar, run by PlayerController while the game is not paused.
/// </summary>
public abstract class PlayerState
{
    protected PlayerController playerController;
    /// <summary>
    /// Seconds spent in this state.
    /// </summary>
    protected float time;

    protected PlayerState(PlayerController playerController)
    {
        this.playerController = playerController;
    }

    /// <summary>
    /// Whether the player may set off to another cell.
    /// </summary>
    public virtual bool canMove
    {
        get
        {
            return false;
        }
    }

    public virtual void enter()
    {
    }

    public virtual void update()
    {
        time += Time.deltaTime;
    }

    public virtual void exit()
    {
    }
}

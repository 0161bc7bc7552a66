/// <summary>
/// Blown up by a mine: the player stays down for Duration seconds, then stands up idle (unless the
/// blast was fatal, see FatalDeathState).
/// </summary>
public class DeadState : PlayerState
{
    private const float Duration = 1.5f;

    public DeadState(PlayerController playerController) : base(playerController)
    {
    }

    public override void update()
    {
        base.update();
        if (time >= Duration)
        {
            playerController.changeState(new IdleState(playerController), true);
        }
    }
}

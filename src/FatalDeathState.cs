/// <summary>
/// No health left: the level is over, and after Duration seconds the game-over view shows.
/// </summary>
public class FatalDeathState : PlayerState
{
    private const float Duration = 2f;

    public FatalDeathState(PlayerController playerController) : base(playerController)
    {
    }

    public override void enter()
    {
        playerController.isComplete = true;
    }

    public override void update()
    {
        base.update();
        if (time >= Duration)
        {
            UiController.Instance.showGameOverView();
        }
    }
}

/// <summary>
/// Fires the stinger at the plane overhead, which takes the player Duration seconds.
/// </summary>
public class StingerAtackState : PlayerState
{
    private const float Duration = 1f;

    public StingerAtackState(PlayerController playerController) : base(playerController)
    {
    }

    public override void enter()
    {
        new StingerBonus().use(playerController.cell);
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

using UnityEngine;

/// <summary>
/// Standing in gas without a mask: a gas hit on entering and every Period seconds after, until the
/// player leaves the gas, the cloud clears or the mask goes on. The player may walk out.
/// </summary>
public class PoisonState : PlayerState
{
    private const int Damage = 1;
    private const float Period = 2f;

    public PoisonState(PlayerController playerController) : base(playerController)
    {
    }

    public override bool canMove
    {
        get
        {
            return true;
        }
    }

    public override void enter()
    {
        GameFacade.instance.player.hit(Damage, Player.HitType.eGas);
    }

    public override void update()
    {
        base.update();
        if (!playerController.cell.isPosion || GameFacade.instance.player.mask)
        {
            playerController.changeState(new IdleState(playerController), true);
        }
        else if (time >= Period)
        {
            time = 0;
            GameFacade.instance.player.hit(Damage, Player.HitType.eGas);
        }
    }
}

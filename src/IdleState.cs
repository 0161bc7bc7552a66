using UnityEngine;

/// <summary>
/// Free to walk and use the tools. A gas cloud settling on the player's cell puts a carried mask
/// on, as a step into gas does (Cell.Interact), and poisons the player unless the mask is on.
/// </summary>
public class IdleState : PlayerState
{
    public IdleState(PlayerController playerController) : base(playerController)
    {
    }

    public override bool canMove
    {
        get
        {
            return true;
        }
    }

    public override void update()
    {
        base.update();
        Cell cell = playerController.cell;
        if (cell.isPosion && !GameFacade.instance.player.mask)
        {
            if (GameFacade.instance.player.containBonus(typeof(MaskBonus)))
            {
                new MaskBonus().use(cell);
            }
            else
            {
                playerController.changeState(new PoisonState(playerController), true);
            }
        }
    }
}

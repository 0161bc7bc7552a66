using UnityEngine;

/// <summary>
/// Dynamite thrown at a backlit cell: a mine there goes off without harming the player at a
/// distance (a big mine next to the player still does), any other cell is opened.
/// </summary>
public class BlendeBonus : BaseBonus
{
    public override void use(Cell cell)
    {
        base.use(cell);
        UiController.Instance.activeBlendeSprite.SetActive(false);
        if (cell is MineCell || cell is BigMineCell)
        {
            PlayerInfo.instance.addAchievProgress(AchievementType.eIntuition, 1);
            cell.Interact();
        }
        else
        {
            ParticleBuilder.instance.PlayParticle(GameFacade.instance.getCellTransform(cell.GlobalRow, cell.column).position, "explosion");
            GameFacade.instance.field.openCell(cell, false);
        }
    }
}

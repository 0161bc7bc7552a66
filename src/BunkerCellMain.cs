/*
 * Main bunker cell, destroyed through the parameterless Interact. That call adds bomber
 * achievement progress and destroyed score, sets isDestroyed, and swaps the Bunker object for a
 * broken bunker with an explosion. It then redraws the player's icons.
 */
using UnityEngine;

public class BunkerCellMain : Cell
{
    public BunkerCellMain(int row, int column) : base(row, column)
    {
        isDestroyed = false;
    }

    public bool isDestroyed {
        get;
        set;
    }

    public override void Interact()
    {
        PlayerInfo.instance.addAchievProgress(AchievementType.eBomber, 1);
        GameFacade.instance.player.addScore(Player.ScoreType.eDestroyed, GameConstants.ScoreTypeToInt[Player.ScoreType.eDestroyed]);
        isDestroyed = true;
        // The scene object is looked up by GlobalRow, the row including the field piece offset,
        // not by row.
        Transform cell = GameFacade.instance.getCellTransform(GlobalRow, column);
        CellsBuilder.instance.deleteElement(cell, "Bunker");

        ParticleBuilder.instance.PlayParticle(cell.position, "Explosion");
        CellsBuilder.instance.createBrokenBunker(cell);
        GameFacade.instance.playerController.redrawIconsAtSameCell();

    }
}

/*
 * Mega bonus cell: a player's step grants one of four random rewards and adds the find-bonus
 * score. It then runs the base poison or idle handling and swaps in a revealed plain Cell copy.
 * Next it removes the MegaBonus object and triggers the parameterless Interact of each orthogonal
 * neighbour that is in range.
 */
using System;
using UnityEngine;

public class MegaBonusCell : Cell
{
    public MegaBonusCell(int row, int column) : base(row, column)
    {
    }

    public override void Interact(PlayerController playerController)
    {

        // Integer Random.Range excludes 4, so randomBonus is 0–3 and the same value is passed to
        // pickUpSpecialBonus.
        int randomBonus = UnityEngine.Random.Range(0, 4);

        // 0 gives 5 coins and miser progress; 1 gives two HealthBonus; 2 gives one global hp and
        // find-hp score; 3 gives three BlendeBonus.
        switch (randomBonus)
        {
            case 0:
                {
                    PlayerInfo.instance.coin += 5;
					PlayerInfo.instance.addAchievProgress(AchievementType.eMiser,1);
                    break;
                }
            case 1:
                {
                    GameFacade.instance.player.addBonus(typeof(HealthBonus));
                    GameFacade.instance.player.addBonus(typeof(HealthBonus));
                    break;
                }
            case 2:
                {
                    PlayerInfo.instance.globalHp++;
                    GameFacade.instance.player.addScore(Player.ScoreType.eFindHp, GameConstants.ScoreTypeToInt[Player.ScoreType.eFindHp]);
                    break;
                }
            case 3:
                {
                    GameFacade.instance.player.addBonus(typeof(BlendeBonus));
                    GameFacade.instance.player.addBonus(typeof(BlendeBonus));
                    GameFacade.instance.player.addBonus(typeof(BlendeBonus));
                    break;
                }
            default:
                {
                    Debug.Log("unexpected mega bonus type");
                    break;
                }
        }
        GameFacade.instance.player.addScore(Player.ScoreType.eFindBonuses, GameConstants.ScoreTypeToInt[Player.ScoreType.eFindBonuses]);
        base.Interact(playerController);
        playerController.pickUpSpecialBonus(randomBonus);
        Cell createdCell = Cell.createCell(this);
        GameFacade.instance.changeCell(createdCell);
        playerController.currentCellObject.GetComponent<CellController>().cellModel = createdCell;
        playerController.currentCellObject.GetComponent<CellView>().model = createdCell;
        createdCell.isHidden = false;
        CellsBuilder.instance.deleteElement(playerController.currentCellObject.transform, "MegaBonus");
        // isInRange takes (row, column) but getCell takes (column, row), so each call lists the
        // coordinates in a different order. Example: at row 4, column 2, the right neighbour is
        // checked with isInRange(4, 3) and fetched with getCell(3, 4). Each neighbour's own
        // override runs, so a MineCell there explodes.
        if (GameFacade.instance.field.isInRange(row, column + 1))
        {
            GameFacade.instance.field.getCell(column + 1, row).Interact();

        }
        if (GameFacade.instance.field.isInRange(row + 1, column))
        {
            GameFacade.instance.field.getCell(column, row + 1).Interact();
        }
        if (GameFacade.instance.field.isInRange(row, column - 1))
        {
            GameFacade.instance.field.getCell(column - 1, row).Interact();

        }
        if (GameFacade.instance.field.isInRange(row - 1, column))
        {
            GameFacade.instance.field.getCell(column, row - 1).Interact();
        }
    }
}

/// <summary>
/// Base of the bonuses (items) and of the offers sold in BonusPopup; they are told apart by type.
/// </summary>
public class BaseBonus
{
    /// <summary>
    /// Takes one of this bonus from the player, level stock first, then the saved stock. The
    /// subclasses call it before their work on the cell, so the icons they redraw show the new
    /// count.
    /// </summary>
    public virtual void use(Cell cell)
    {
        GameFacade.instance.player.deleteBonus(GetType());
    }
}

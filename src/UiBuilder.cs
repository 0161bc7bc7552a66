using UnityEngine;

/// <summary>
/// In-game UI helper singleton: bonus hint icons over cells, bunkers and fences, the "please wait"
/// overlay and the timer format.
/// </summary>
public class UiBuilder
{
    /// <summary>
    /// Every icon has this name, so deleteBonusIcon removes all icons of a cell, fence icons too.
    /// </summary>
    private const string IconName = "BonusIcon";
    /// <summary>
    /// The same height above the cell as Field gives the fence icons.
    /// </summary>
    private const float IconDepth = 0.8f;

    private GameObject waitBack;

    private static UiBuilder _instance = new UiBuilder();
    public static UiBuilder instance
    {
        get
        {
            return _instance;
        }
    }

    private UiBuilder()
    {
    }

    /// <summary>
    /// isActive is true when the player lacks the bonus (see Field.createBonusIcons): the icon then
    /// shows the grey "BW" sprite and a tap offers the bonus for sale. The scale fits each sprite
    /// to its cell, so the tap box covers that one cell: a tap on a neighbour (the mega bonus
    /// inside its ring of gates) stays the neighbour's.
    /// </summary>
    public void createBonuseIcon(BaseBonus bonus, Transform cellTransform, bool isActive, float scale, Cell cell)
    {
        GameObject icon = createIcon(bonus, cellTransform, isActive, cell);
        icon.transform.localPosition = new Vector3(0, 0, IconDepth);
        icon.transform.localScale = Vector3.one * scale;
        icon.GetComponent<BoxCollider>().size = Vector3.one / scale;
    }

    /// <summary>
    /// The bunker is anchored at the main cell's corner and spans its neighbours (see
    /// CellsBuilder), so the icon goes to that corner, the bunker's middle. Each part of the
    /// bunker near the player asks for it: the new icon replaces one drawn already, so one tap
    /// throws one grenade.
    /// </summary>
    public void createBunkerBonusIcon(BaseBonus bonus, Transform cellTransform, bool isActive, float scale, Cell cell)
    {
        deleteBonusIcon(cellTransform);
        GameObject icon = createIcon(bonus, cellTransform, isActive, cell);
        Vector3 size = cellTransform.renderer.bounds.size;
        icon.transform.localPosition = new Vector3(size.x * 0.5f, -size.z * 0.5f, IconDepth);
        icon.transform.localScale = Vector3.one * scale;
    }

    /// <summary>
    /// The position is the fenced edge of the cell that holds the fence; the nipper is told which
    /// of its fences to cut.
    /// </summary>
    public void createFenceBonuseIcon(BaseBonus bonus, Transform cellTransform, bool isActive, Vector3 position, Cell cell, Fence fence)
    {
        ((NipperBonus)bonus).fence = fence;
        GameObject icon = createIcon(bonus, cellTransform, isActive, cell);
        icon.transform.localPosition = position;
    }

    public void deleteBonusIcon(Transform cellTransform)
    {
        CellsBuilder.instance.deleteElementsWithName(cellTransform, IconName);
    }

    /// <summary>
    /// The icon is on the "Callout" layer, so CellController lets a tap on it go to its button
    /// rather than move the player.
    /// </summary>
    private GameObject createIcon(BaseBonus bonus, Transform cellTransform, bool isLocked, Cell cell)
    {
        GameObject icon = GameObject.Instantiate(Resources.Load("prefabs/game/ui/bonusIcon")) as GameObject;
        icon.name = IconName;
        icon.layer = LayerMask.NameToLayer("Callout");
        icon.transform.parent = cellTransform;
        icon.transform.localEulerAngles = Vector3.zero;
        tk2dSprite sprite = icon.GetComponent<tk2dSprite>();
        string spriteName = InventoryBuilder.instance.getSpriteName(bonus.GetType());
        sprite.spriteId = sprite.GetSpriteIdByName(isLocked ? spriteName + "BW" : spriteName);
        icon.GetComponent<tk2dButton>().ButtonPressedEvent += delegate(tk2dButton button)
        {
            iconPressed(bonus, cell);
        };
        return icon;
    }

    /// <summary>
    /// Taps count only in a running game with the player standing idle. Ownership is checked at
    /// the tap, as a bonus may have been bought since the icon was drawn. The popup's close button
    /// resumes the game.
    /// </summary>
    private void iconPressed(BaseBonus bonus, Cell cell)
    {
        if (GameFacade.instance.model.isPause || !GameFacade.instance.playerController.isIdleState())
        {
            return;
        }

        if (GameFacade.instance.player.containBonus(bonus.GetType()))
        {
            bonus.use(cell);
        }
        else
        {
            GameFacade.instance.model.PauseGame(true);
            UIManager.Instance.BonusPopup.Show(bonus);
        }
    }

    /// <summary>
    /// Puts the overlay just in front of the named camera, replacing one already shown.
    /// </summary>
    public void OnWaitBack(string cameraName)
    {
        OffWaitBack();
        waitBack = GameObject.Instantiate(Resources.Load("prefabs/game/ui/waitBack")) as GameObject;
        waitBack.name = "WaitBack";
        waitBack.transform.parent = GameObject.Find(cameraName).transform;
        waitBack.transform.localPosition = new Vector3(0, 0, 1f);
    }

    /// <summary>
    /// Nothing to do when no overlay is shown or a scene load has already destroyed it.
    /// </summary>
    public void OffWaitBack()
    {
        if (waitBack != null)
        {
            GameObject.Destroy(waitBack);
            waitBack = null;
        }
    }

    /// <summary>
    /// Minutes and two-digit seconds, fractions dropped: 75.9 seconds give "1:15".
    /// </summary>
    public string timeFormat(float time)
    {
        int seconds = (int)time;
        return string.Format("{0}:{1:00}", seconds / 60, seconds % 60);
    }
}

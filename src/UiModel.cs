using UnityEngine;

/// <summary>
/// In-game input modes of the HUD: flag or question marking and the blende (dynamite). While a
/// mode is on, the hidden cells around the player that it may act on are backlit, and CellController
/// accepts only those cells.
/// </summary>
public class UiModel
{
    /// <summary>
    /// Marks and the blende reach the player's eight neighbours.
    /// </summary>
    private const int Radius = 1;

    private bool _isFlagButton;
    private bool _isBlendeButton;
    private Cell _litPoint;
    private Field _litField;
    private GameFacade _facade;

    private static UiModel _instance;
    /// <summary>
    /// One model per game session: a loaded game scene brings a new GameFacade and starts with
    /// every mode off.
    /// </summary>
    public static UiModel instance
    {
        get
        {
            if (_instance == null || _instance._facade != GameFacade.instance)
            {
                _instance = new UiModel();
                _instance._facade = GameFacade.instance;
            }
            return _instance;
        }
    }

    private UiModel()
    {
    }

    /// <summary>
    /// Question mode is flag mode with isQuestion also set; CellView reads it to light cyan rather
    /// than red.
    /// </summary>
    public bool isQuestion { get; set; }

    /// <summary>
    /// Turning the mode off also puts out the backlight, unless the blende still needs it.
    /// </summary>
    public bool isFlagButton
    {
        get { return _isFlagButton; }
        set
        {
            _isFlagButton = value;
            if (!value && !_isBlendeButton)
            {
                setBacklight(false);
            }
        }
    }

    /// <summary>
    /// The blende button only toggles this flag, so the backlight follows it here.
    /// </summary>
    public bool isBlendeButton
    {
        get { return _isBlendeButton; }
        set
        {
            _isBlendeButton = value;
            setBacklight(value || _isFlagButton);
        }
    }

    /// <summary>
    /// Lighting first puts out the cells lit before, which may be around an earlier player cell,
    /// then lights the hidden, markable cells around the player (Field.setBacklight). Putting out
    /// clears every lit cell in that square, including cells opened since they were lit.
    /// </summary>
    public void setBacklight(bool on)
    {
        if (_litPoint != null)
        {
            for (int row = _litPoint.row - Radius; row <= _litPoint.row + Radius; row++)
            {
                for (int column = _litPoint.column - Radius; column <= _litPoint.column + Radius; column++)
                {
                    Cell cell = _litField.getCell(column, row);
                    if (cell != null && cell.isBacklight)
                    {
                        cell.isBacklight = false;
                    }
                }
            }
            _litPoint = null;
        }

        if (on)
        {
            _litField = GameFacade.instance.field;
            _litPoint = GameFacade.instance.playerController.cell;
            _litField.setBacklight(Radius, _litPoint, true);
        }
    }
}

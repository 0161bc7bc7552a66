using UnityEngine;

/// <summary>
/// Service locator of the game scene: the player model, the session model and views, the board
/// (through the scene's GameFactory), the player's controller and the two cameras (the main camera and the "UICamera" object). A new facade,
/// with a new Player, comes with each GameFactory, so every loaded game scene starts fresh; outside
/// a game scene instance is null.
/// </summary>
public class GameFacade
{
    private static GameFacade _instance;
    public static GameFacade instance
    {
        get
        {
            if (_instance == null || !_instance.gameFactory)
            {
                GameFactory factory = Object.FindObjectOfType(typeof(GameFactory)) as GameFactory;
                _instance = factory != null ? new GameFacade(factory) : null;
            }
            return _instance;
        }
    }

    private GameFacade(GameFactory factory)
    {
        gameFactory = factory;
        player = new Player();
        model = new GameModel();
        view = new GameView(player);
        camera = Camera.main.gameObject;
        cameraUI = GameObject.Find("UICamera");
    }

    public GameFactory gameFactory { get; private set; }
    public Player player { get; private set; }
    public GameModel model { get; private set; }
    public GameView view { get; private set; }
    public GameObject camera { get; private set; }
    public GameObject cameraUI { get; private set; }

    public PlayerController playerController
    {
        get
        {
            return PlayerController.Instance;
        }
    }

    /// <summary>
    /// The field piece the player is on.
    /// </summary>
    public Field field
    {
        get
        {
            return gameFactory.GetField(gameFactory.currenFieldIndex);
        }
    }

    public Transform getCellTransform(int row, int column)
    {
        return gameFactory.GlobalMatrix[row, column].CellController.transform;
    }

    /// <summary>
    /// Puts the cell model in place of the one at its global row and column, in its field, in the
    /// global matrix and on the cell object's controller.
    /// </summary>
    public void changeCell(Cell cell)
    {
        Cell old = gameFactory.GlobalMatrix[cell.GlobalRow, cell.column];
        cell.CurrentField = old.CurrentField;
        old.CurrentField.changeCell(cell);
        gameFactory.GlobalMatrix[cell.GlobalRow, cell.column] = cell;
        old.CellController.cellModel = cell;
    }

    public void movePlayer(GameObject target)
    {
        playerController.moveTo(target);
    }
}

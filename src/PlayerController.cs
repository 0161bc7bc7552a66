using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The player's avatar on the board. It walks cell by cell: to a clicked neighbour (or an arrow
/// key's) straight away, to a farther cell along the ShortestPath route over open cells. Each cell
/// entered gets Interact(this), which sets the next state; entering it also opens it and raises
/// the position events. Moves are taken in the idle and poison states only.
/// </summary>
public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Cells walked per second.
    /// </summary>
    private const float Speed = 4f;

    public static PlayerController Instance { get; private set; }

    public event Action<int, int> changePlayerPosition;
    public event Action<int> changePlayerRow;
    public event Action<bool> changePlaneState;
    public event Action<Type> bonusUpEvent;
    public event Action<int> SpecialBonusUpEvent;
    public event Action dangerEvent;

    public bool _isMoving;
    private Queue _path;
    private PlayerState _nextState;

    public PlayerState state { get; private set; }
    public GameObject currentCellObject { get; private set; }
    public GameObject nextCellObject { get; private set; }
    public bool isComplete { get; set; }

    /// <summary>
    /// The model now on the player's cell object, so it follows swaps made by changeCell.
    /// </summary>
    public Cell cell
    {
        get
        {
            return currentCellObject == null ? null : currentCellObject.GetComponent<CellController>().cellModel;
        }
    }

    void Awake()
    {
        Instance = this;
        state = new IdleState(this);
    }

    void Start()
    {
        GameFacade.instance.player.changeStateEvent += OnPlayerChangeState;
        PlayerInfo.instance.skinEvent += OnSkinChanged;
        OnSkinChanged();
    }

    /// <summary>
    /// The sapper wears the profile's skin: the sprite named after it.
    /// </summary>
    private void OnSkinChanged()
    {
        tk2dSprite sprite = GetComponent<tk2dSprite>();
        sprite.spriteId = sprite.GetSpriteIdByName(PlayerInfo.instance.currentSkin.ToString());
    }

    void OnDestroy()
    {
        PlayerInfo.instance.skinEvent -= OnSkinChanged;
    }

    private void OnPlayerChangeState(Type stateType, bool instantly)
    {
        changeState((PlayerState)Activator.CreateInstance(stateType, new object[] { this }), instantly);
    }

    void Update()
    {
        if (currentCellObject == null || GameFacade.instance.model.isPause)
        {
            return;
        }
        state.update();
        if (_isMoving)
        {
            Vector3 target = nextCellObject.transform.position;
            Vector3 offset = target - transform.position;
            float stepLength = Speed * GameFactory.CellSize * Time.deltaTime;
            transform.position = offset.magnitude <= stepLength ? target : transform.position + offset.normalized * stepLength;
            if (transform.position == target)
            {
                enter(nextCellObject);
                step();
            }
        }
        Transform cameraTransform = GameFacade.instance.camera.transform;
        cameraTransform.position = new Vector3((GameFacade.instance.field.width - 1) * GameFactory.CellSize / 2f, cameraTransform.position.y, transform.position.z);
    }

    /// <summary>
    /// A state given not instantly waits until the current walk ends. Nothing follows the fatal
    /// death.
    /// </summary>
    public void changeState(PlayerState newState, bool instantly)
    {
        if (state is FatalDeathState)
        {
            return;
        }
        if (!instantly && _isMoving)
        {
            _nextState = newState;
            return;
        }
        state.exit();
        state = newState;
        state.enter();
    }

    public bool isIdleState()
    {
        return state is IdleState;
    }

    public void moveTo(GameObject target)
    {
        if (_isMoving || isComplete || currentCellObject == null || !state.canMove)
        {
            return;
        }
        Cell goal = target.GetComponent<CellController>().cellModel;
        Cell from = cell;
        if (goal == from)
        {
            return;
        }
        if (Mathf.Abs(goal.GlobalRow - from.GlobalRow) <= 1 && Mathf.Abs(goal.column - from.column) <= 1)
        {
            _path = new Queue();
            _path.Enqueue(goal);
        }
        else
        {
            _path = ShortestPath.FindShortestPath(from, goal);
        }
        if (_path != null)
        {
            step();
        }
    }

    /// <summary>
    /// Arrow keys: one cell up (toward the finish), down, left, right or diagonal.
    /// </summary>
    public void moveUp(Vector2 direction)
    {
        if (currentCellObject == null || direction.x == 0 && direction.y == 0)
        {
            return;
        }
        Cell next = GameFacade.instance.field.GetGlobalCell(cell.GlobalRow + (int)direction.y, cell.column + (int)direction.x);
        if (next != null)
        {
            moveTo(next.CellController.gameObject);
        }
    }

    /// <summary>
    /// Sets off to the next cell of the path when it may be entered; otherwise the walk ends.
    /// </summary>
    private void step()
    {
        while (_path != null && _path.Count > 0 && state.canMove && !isComplete)
        {
            Cell next = ((Cell)_path.Dequeue()).CellController.cellModel;
            if (!canEnter(cell, next))
            {
                break;
            }
            GameFacade.instance.field.createBonusIcons(cell, true);
            nextCellObject = next.CellController.gameObject;
            _isMoving = true;
            return;
        }
        _path = null;
        _isMoving = false;
        nextCellObject = currentCellObject;
        if (_nextState != null)
        {
            PlayerState pending = _nextState;
            _nextState = null;
            changeState(pending, true);
        }
    }

    /// <summary>
    /// Rocks, walls, gates, standing bunkers and flagged cells stop the player, swamp does without
    /// boots, and so does a fence on the side of the move, of the cell left or of the cell entered.
    /// </summary>
    private bool canEnter(Cell from, Cell to)
    {
        if (to is RockCell || to is WallCell || to is GateCell || to.isFlag || to is SwampCell && !GameFacade.instance.player.boots
            || to is BunkerCellMain && !((BunkerCellMain)to).isDestroyed || to is BunkerCell && !((BunkerCell)to).mainCell.isDestroyed)
        {
            return false;
        }
        int rows = to.GlobalRow - from.GlobalRow;
        int columns = to.column - from.column;
        Field field = from.CurrentField;
        return !(rows > 0 && (field.isContainFence(Fence.eUp, from) || to.CurrentField.isContainFence(Fence.eDown, to))
            || rows < 0 && (field.isContainFence(Fence.eDown, from) || to.CurrentField.isContainFence(Fence.eUp, to))
            || columns > 0 && (field.isContainFence(Fence.eRight, from) || to.CurrentField.isContainFence(Fence.eLeft, to))
            || columns < 0 && (field.isContainFence(Fence.eLeft, from) || to.CurrentField.isContainFence(Fence.eRight, to)));
    }

    /// <summary>
    /// A new farthest row scores a line first, so a level ended on it counts it; then the cell's
    /// own Interact (it may swap the model, hurt the player or end the level); a cell still
    /// hidden after it is opened for its score.
    /// </summary>
    private void enter(GameObject cellObject)
    {
        currentCellObject = cellObject;
        Cell entered = cell;
        GameFacade.instance.gameFactory.changeCurrentField(entered.CurrentField);
        if (entered is FinishCell)
        {
            isComplete = true;
        }
        Player player = GameFacade.instance.player;
        // Rows count across the pieces, the dropped ones too, as the line counter does.
        int line = entered.row + GameFactory.PieceLength * GameFacade.instance.gameFactory.realFieldIndex;
        if (line > player.openLine)
        {
            player.openLine = line;
            player.addScore(Player.ScoreType.eOpenLines, GameConstants.ScoreTypeToInt[Player.ScoreType.eOpenLines]);
        }
        entered.Interact(this);
        entered = cell;
        if (entered.isHidden)
        {
            GameFacade.instance.field.openCell(entered, true);
        }
        changeCellPosition(entered.row, entered.column);
    }

    /// <summary>
    /// Puts the player on the cell at this row (in the current piece) and column, shows what lies
    /// around it and tells the listeners.
    /// </summary>
    public void changeCellPosition(int row, int column)
    {
        Field field = GameFacade.instance.field;
        currentCellObject = field.getCell(column, row).CellController.gameObject;
        if (!_isMoving)
        {
            nextCellObject = currentCellObject;
        }
        transform.position = currentCellObject.transform.position;
        field.doSomethingWithNearCell(cell, 6);
        redrawIconsAtSameCell();
        if (changePlayerPosition != null)
        {
            changePlayerPosition(row, column);
        }
        if (changePlayerRow != null)
        {
            changePlayerRow(row);
        }
    }

    /// <summary>
    /// A found bonus goes to the player and is announced by the bonus pop-up.
    /// </summary>
    public void pickUpBonus(Type bonusType)
    {
        pickUpBonusWithoutPopup(bonusType);
        if (bonusUpEvent != null)
        {
            bonusUpEvent(bonusType);
        }
    }

    public void pickUpBonusWithoutPopup(Type bonusType)
    {
        GameFacade.instance.player.addBonus(bonusType);
        redrawIconsAtSameCell();
    }

    /// <summary>
    /// The mega bonus has given its prize already; this announces it.
    /// </summary>
    public void pickUpSpecialBonus(int bonusIndex)
    {
        if (SpecialBonusUpEvent != null)
        {
            SpecialBonusUpEvent(bonusIndex);
        }
    }

    /// <summary>
    /// A plane overhead is announced as a danger and offers the stinger until it is gone.
    /// </summary>
    public void setPlaneState(bool isAtack)
    {
        if (changePlaneState != null)
        {
            changePlaneState(isAtack);
        }
        if (isAtack && dangerEvent != null)
        {
            dangerEvent();
        }
    }

    /// <summary>
    /// Redraws the bonus hints around the player after something changed there.
    /// </summary>
    public void redrawIconsAtSameCell()
    {
        if (currentCellObject != null)
        {
            GameFacade.instance.field.createBonusIcons(cell, true);
            GameFacade.instance.field.createBonusIcons(cell, false);
        }
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the board of the game scene (on the __GameController object) for the mode in
/// PlayerInfo: the campaign level as one field with its finish line; random mode as three pieces
/// of 16 rows, the last with the finish line; survival as endless 16-row pieces, one added ahead
/// whenever the player enters the last one, and the oldest dropped so that one piece stays behind.
/// Pieces are stacked in the global matrix (GlobalRow = piece * 16 + row). Cell objects lie flat
/// at x = column, z = row counted from the first piece ever built, CellSize apart, with back cells
/// on both sides.
/// </summary>
public class GameFactory : MonoBehaviour
{
    public const float CellSize = 1f;
    public const int PieceLength = 16;
    private const int RandomPieces = 3;
    private const int BackCells = 3;

    public event Action OnPieceWillChange;
    public event Action OnPieceDidChanged;

    private List<Field> _fields;
    private List<GameObject> _pieceObjects = new List<GameObject>();
    private Cell[,] _globalMatrix;
    private int _currentFieldIndex;
    private int _droppedPieces;

    public Cell[,] GlobalMatrix
    {
        get
        {
            build();
            return _globalMatrix;
        }
    }

    /// <summary>
    /// Index of the player's piece among the pieces kept.
    /// </summary>
    public int currenFieldIndex
    {
        get
        {
            build();
            return _currentFieldIndex;
        }
    }

    /// <summary>
    /// Index of the player's piece counting the dropped ones too.
    /// </summary>
    public int realFieldIndex
    {
        get
        {
            return currenFieldIndex + _droppedPieces;
        }
    }

    public Field GetField(int index)
    {
        build();
        return _fields[index];
    }

    /// <summary>
    /// The board is built here unless a Start that ran earlier already asked for it; the player
    /// steps in one frame later, when every Start has run and the listeners are in place.
    /// </summary>
    private void Start()
    {
        build();
        StartCoroutine(begin());
    }

    private IEnumerator begin()
    {
        yield return null;
        Field field = _fields[0];
        for (int column = 0; column < field.width; column++)
        {
            if (field.fields[0, column] is PathCell)
            {
                field.fields[0, column].isHidden = false;
                PlayerController.Instance.changeCellPosition(0, column);
                break;
            }
        }
        UiController.Instance.isReady = true;
    }

    private void build()
    {
        if (_fields != null)
        {
            return;
        }
        _fields = new List<Field>();
        GameMode mode = PlayerInfo.instance.gameMode;
        if (mode == GameMode.eCampaign)
        {
            LevelInfo info = LevelsInfo.instance.getLevelInfo(PlayerInfo.instance.currentLevel);
            addPiece(info, info.length, true);
        }
        else if (mode == GameMode.eRandom)
        {
            for (int piece = 0; piece < RandomPieces; piece++)
            {
                addPiece(LevelsInfo.instance.getLevelInfo(LevelsInfo.RandomLevel), PieceLength, piece == RandomPieces - 1);
            }
        }
        else
        {
            addPiece(LevelsInfo.instance.getLevelInfo(LevelsInfo.SurvivalLevel), PieceLength, false);
            addPiece(LevelsInfo.instance.getLevelInfo(LevelsInfo.SurvivalLevel), PieceLength, false);
        }
    }

    private void addPiece(LevelInfo info, int length, bool withFinishLine)
    {
        Field field = new Field(info.width, length, withFinishLine);
        _fields.Add(field);
        field.init(info);
        field.initNumbers();
        int firstRow = (_fields.Count - 1 + _droppedPieces) * PieceLength;
        GameObject piece = new GameObject("Piece" + (_fields.Count - 1 + _droppedPieces));
        piece.transform.parent = transform;
        _pieceObjects.Add(piece);
        List<CellView> views = new List<CellView>();
        for (int row = 0; row < field.length; row++)
        {
            for (int column = 0; column < field.width; column++)
            {
                GameObject cell = CellsBuilder.instance.CreateCell(field.fields[row, column]);
                place(cell, piece, firstRow + row, column);
                views.Add(cell.GetComponent<CellView>());
            }
            for (int back = 0; back < BackCells; back++)
            {
                place(CellsBuilder.instance.CreateBackCell(-1, back), piece, firstRow + row, -1 - back);
                place(CellsBuilder.instance.CreateBackCell(1, back), piece, firstRow + row, field.width + back);
            }
        }
        indexCells();
        // The views draw their first state now; later they redraw on their model's changes.
        foreach (CellView view in views)
        {
            view.update();
        }
    }

    private void place(GameObject cell, GameObject piece, int row, int column)
    {
        cell.name = "Cell" + row + "_" + column;
        cell.transform.parent = piece.transform;
        cell.transform.position = new Vector3(column * CellSize, 0, row * CellSize);
        // Local +z points up at the camera, local -y toward the finish (fences, gates, bunkers).
        cell.transform.eulerAngles = new Vector3(270, 0, 0);
    }

    /// <summary>
    /// Gives every cell its field and piece index, so its GlobalRow, and rebuilds the global matrix.
    /// </summary>
    private void indexCells()
    {
        int rows = 0;
        foreach (Field field in _fields)
        {
            rows += field.length;
        }
        _globalMatrix = new Cell[rows, _fields[0].width];
        for (int piece = 0; piece < _fields.Count; piece++)
        {
            foreach (Cell cell in _fields[piece].fields)
            {
                cell.CurrentField = _fields[piece];
                cell.CurrentFieldPieceIndex = piece;
                _globalMatrix[cell.GlobalRow, cell.column] = cell;
            }
        }
    }

    /// <summary>
    /// Called as the player enters a cell: makes its piece the current one. In survival this keeps
    /// one piece ahead and one behind the player's.
    /// </summary>
    public void changeCurrentField(Field field)
    {
        int index = _fields.IndexOf(field);
        if (index == _currentFieldIndex)
        {
            return;
        }
        if (OnPieceWillChange != null)
        {
            OnPieceWillChange();
        }
        _currentFieldIndex = index;
        if (PlayerInfo.instance.gameMode == GameMode.eSurvival)
        {
            if (index == _fields.Count - 1)
            {
                addPiece(LevelsInfo.instance.getLevelInfo(LevelsInfo.SurvivalLevel), PieceLength, false);
            }
            if (index > 1)
            {
                Destroy(_pieceObjects[0]);
                _pieceObjects.RemoveAt(0);
                _fields.RemoveAt(0);
                _droppedPieces++;
                _currentFieldIndex--;
                indexCells();
            }
        }
        if (OnPieceDidChanged != null)
        {
            OnPieceDidChanged();
        }
    }

    /// <summary>
    /// Flag score of random and survival games, summed over the pieces kept.
    /// </summary>
    public void calculateScore()
    {
        foreach (Field field in _fields)
        {
            field.checkFlagScore();
        }
    }
}

/*
 * Base cell model that every cell kind derives from. It holds the grid position, bomb count,
 * display flags and fences. Setters for most flags raise updateEvent so listeners can redraw.
 * Subclasses override the two Interact methods: one runs when the player steps on the cell, the
 * other when it is triggered with no player argument. createCell yields a plain Cell copy that
 * callers swap in to strip a cell's special behaviour.
 */
using UnityEngine;
using System.Collections.Generic;

public class Cell {

	public delegate void UpdateHandler ();
	/// <summary>
	/// Shared by all cells; only the (row, column) constructor draws an Id from it, so Ids rise 0,
	/// 1, 2, … in construction order.
	/// </summary>
	private static int counter = 0;
	private int _bombCount;
	private bool _isHidden;
	private bool _isQuestion = false;
	private bool _isFlag = false;
	private bool _isPoison;
	private int _bigMineCount;
	private int _bonusMarkerCount;
    private bool _isBacklight;
    private bool _isGreen;
	private bool _isDemine;
	public CellController CellController;
	private List<Fence> fences;
	private int _currentFieldPieceIndex;
	private int _globalRow;
	public Field CurrentField;
	
	public event UpdateHandler updateEvent;
	
	/// <summary>
	/// Used by createCell: row and column start at -1, and Id is never set, so copies all carry Id
	/// 0.
	/// </summary>
	public Cell () {
		this.row = -1;
		this.column = -1;
		fences = new List<Fence>();
	}
	
	public Cell (int row, int column) 
	{
		this.Id = GetUniqueNumber();
		this.row = row;
		this.column = column;
		LevelInfo info = LevelsInfo.instance.getLevelInfo(PlayerInfo.instance.currentLevel);
		this._isHidden = true;
        this._isBacklight = false;
        this._isGreen = false;
		fences = new List<Fence>();
	}

	public static int GetUniqueNumber()
	{
		return counter++;
	}

	/// <summary>
	/// The result is always a plain Cell, so a mine or bonus copy loses its subtype behaviour. The
	/// fence list is shared by reference with the source, not duplicated. Not copied: Id,
	/// isQuestion, IsDemine, CurrentFieldPieceIndex, CellController, CurrentField and updateEvent
	/// subscribers.
	/// </summary>
	public static Cell createCell(Cell cell)
	{
		return new Cell{row = cell.row, 
						column = cell.column,
						GlobalRow = cell.GlobalRow,
						BombCount = cell.BombCount,
						fences=cell.getFence,
						isFlag = cell.isFlag,
						isHidden = cell.isHidden,
						isPosion = cell.isPosion,
						bonusMarkerCount = cell.bonusMarkerCount,
						bigMineCount = cell.bigMineCount,
						isBacklight = cell.isBacklight,
						isGreen = cell.isGreen};
	}

	public int Id { get; private set; }
	
	/// <summary>
	/// Negative values are clamped: setting -2 stores 0. Every set raises updateEvent, even when
	/// the value is unchanged.
	/// </summary>
	public int BombCount {
        get
		{
			return this._bombCount;
		}
		set {
			if (value < 0) {
				this._bombCount = 0;
			} else {
				this._bombCount = value;
			}
			this.update();

		}
	}
	
	public int column { get; set; }
	public int row { get; set; }
	
	public int tmp_column { get; set; }
	public int tmp_row { get; set; }
	public int VertexNumber { get; set; }
	public bool isArrow { get; set; }
	
	public bool isHidden {
		get {return this._isHidden;}
		set {
			this._isHidden = value;
			this.update();
		}
	}

    public bool isBacklight {
        get {
            return this._isBacklight;
        }
        set {
            this._isBacklight = value;
            this.update();
        }
    }

    public bool isGreen
    {
        get
        {
            return this._isGreen;
        }
        set
        {
            this._isGreen = value;
            this.update();
        }
    }

    public int bigMineCount {
    		get 
    		{
    			return this._bigMineCount;
    		}
       		set 
       		{
       			_bigMineCount = value;
       			update();
       		}
   	}
    
    public bool isPosion {
       	get 
    	{
    		return this._isPoison;
    	}
        set 
    	{
			_isPoison = value;
			update();
    	}
	}
    
    public int bonusMarkerCount {
		get
		{
			return this._bonusMarkerCount;
		}
		set {
			_bonusMarkerCount = value;
			update();
		}
	}

	/// <summary>
	/// Unlike the other flags, this setter raises no updateEvent.
	/// </summary>
	public bool isQuestion {
		get 
		{
			return this._isQuestion;
		}
		set 
		{
			_isQuestion = value;
		}
	}

	public bool isFlag {
		get 
		{
			return this._isFlag;
		}
		set 
		{
			_isFlag = value;
			update();
		}
	}
	
	/// <summary>
	/// Contains guards against adding the same fence twice.
	/// </summary>
	public void addFence(Fence fence) {
		if(!fences.Contains(fence)){
			fences.Add(fence);
		}
	}
	
	public bool containFence(Fence fence) {
		if(fences.Contains(fence))
		{
			return true;
		}
		return false;
	}
	
	public void removeFence(Fence fence) {
		fences.Remove(fence);
	}
	
	public List<Fence> getFence {
		get {
			return fences;
		}
	}

	/// <summary>
	/// When a CellController is attached, it is kept in step with this value.
	/// </summary>
	public int GlobalRow
	{
		get {
			return _globalRow;
		}
		set {
			_globalRow = value;
			if (this.CellController != null)
			{
				this.CellController.GlobalRow = _globalRow;
			}
		} 
	}

	/// <summary>
	/// Derives GlobalRow from the current row, so row must be set first. Example: row 3 at index 2
	/// gives 3 + 2 × PieceLength; index 0 or below leaves GlobalRow equal to row.
	/// </summary>
	public int CurrentFieldPieceIndex
	{
		get 
		{
			return _currentFieldPieceIndex;
		}
		
		set
		{
			_currentFieldPieceIndex = value;
			if (_currentFieldPieceIndex > 0)
			{
				GlobalRow = row + GameFactory.PieceLength*_currentFieldPieceIndex;
			}
			else
			{
				GlobalRow = row;
			}
		}
	}

	public bool IsDemine 
	{
		get {return this._isDemine;}
		set {
			this._isDemine = value;
			this.update();
		}
	}
	
	/// <summary>
	/// The null check lets cells with no subscribers update without error.
	/// </summary>
	private void update () {
		if (updateEvent != null) {
			updateEvent();
		}
	}
	
	/// <summary>
	/// Only reveals; the guard avoids raising updateEvent when the cell is already shown.
	/// </summary>
	public virtual void Interact () {
		if (isHidden) {
			isHidden = false;
		}
	}

	/// <summary>
	/// If the cell is poisoned and the inventory holds a MaskBonus that is not active, that bonus
	/// is used on this cell first. The second check then rereads player.mask to choose between
	/// PoisonState and IdleState.
	/// </summary>
	public virtual void Interact (PlayerController playerController) {
		if (isPosion && GameFacade.instance.player.inventory.isContainBonus(typeof(MaskBonus)))
		{
			if (GameFacade.instance.player.mask == false)
			{
                new MaskBonus().use(this);
				playerController.redrawIconsAtSameCell();
			}
		}
        if (isPosion && GameFacade.instance.player.mask == false)
        {
			playerController.changeState(new PoisonState(playerController), true);
		}
		else
		{
			playerController.changeState(new IdleState(playerController), true);
		}
	}
}

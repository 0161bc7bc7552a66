/*
 * Builds and runs one minefield board: a grid of Cell objects indexed [row, column], plus an
 * optional extra row of FinishCells, plus a corner grid one larger in each dimension that steers
 * fence generation. init fills the grid from a LevelInfo in a fixed order: free path, then gates,
 * bunkers and clusters, then mines, then bonuses and palms, then the fence corner grid and fences,
 * then rock sizing. Mines, bonuses, bunkers and clusters only take cells still of the plain Cell
 * type, so earlier placements keep their cells. During play the public methods open cells, compare
 * flags with mine counts, toggle poison zones and build bonus icons. In Random and Survival modes
 * they reach neighbouring fields through GameFacade's game factory. initNumbers, which recomputes
 * the neighbour mine counts, is public and is not called by init.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine;

public class Field {
    /// <summary>
    /// Raised by createPoisonCloud only when a cloud is created, never when one is deleted, and
    /// before any cell is marked.
    /// </summary>
    public event Action OnPoisonCloudCreated;
    /// <summary>
    /// Indexed [row, column]. When the field is built with a finish line, the last row holds
    /// FinishCells and every other row starts as plain Cells.
    /// </summary>
    public Cell[,] fields { get; private set; }
    public PlaneController planes { get; private set; }
    /// <summary>
    /// init sets this to true when the level has an airplane option; initWithoutConfig adds planes
    /// but leaves this flag unchanged.
    /// </summary>
    public bool isPlane { get; set; }
	/// <summary>
	/// Counts the finish row when the constructor was called with withFinishLine, so it can be one
	/// more than the length argument.
	/// </summary>
	public int length { get; set; }
    public int width { get; set; }
    public int currentFieldOffset { get; set; }
    
    /// <summary>
    /// Located once in the constructor with FindObjectOfType and used later whenever a gas-cloud
    /// option is applied.
    /// </summary>
    private PoisonClouds clouds;
	
	/// <summary>
	/// Upper bound on how many cells one horizontal run of the free path may cover, counting the
	/// column it starts from; init replaces the default from LevelInfo.
	/// </summary>
	private int horizontalCount = 3;
    /// <summary>
    /// Controls how many straight rows initFreePath allows before it forces a sideways turn; init
    /// replaces the default from LevelInfo.
    /// </summary>
    private int verticalCount = 3;
    /// <summary>
    /// Limit passed to mineCheck: a mine is refused when any cell in its 3×3 block already has at
    /// least this BombCount.
    /// </summary>
    private int markerCount = 3;

    /// <summary>
    /// Remaining size budget of the cluster being grown. It is shared by initCluster and the
    /// recursive initClusterCell and initWallCell, so every recursion level stops once it reaches
    /// zero.
    /// </summary>
    private int _count;
    /// <summary>
    /// Deepest row reached by the current cluster; initCluster uses it to jump past the cluster
    /// before trying the next one.
    /// </summary>
    private int _maxY;

    /// <summary>
    /// Corner grid of size (length + 1) × (width + 1). Corner (r, c) is the lower-left corner of
    /// cell (r, c), where lower means toward row r − 1. Fence walks move between corners, and each
    /// step puts one fence edge on a cell.
    /// </summary>
    private FenceState[,] fenceMatrix;
    private int fenceLength;
    private int fenceWidth;
    /// <summary>
    /// Reset to the option's limit before each option in init; bunkers and clusters decrement it
    /// per placement and stop when it hits exactly zero. A limit of zero or less is decremented
    /// past zero, so it never stops them.
    /// </summary>
    private int elementCount;
    private float etalonTime;
	
    /// <summary>
    /// Static, so the list is shared by every Field instance; HandlePieces appends consecutive
    /// numbers to it.
    /// </summary>
    public static List<int> Pieces;
    
    private int _currentPieceIndex;

    /// <summary>
    /// eNone corners are open; eFence corners have been used by a fence; eCant corners are the
    /// field border plus edges initFenceMatrix protects.
    /// </summary>
    private enum FenceState {
        eNone,
        eFence,
        eCant
    }

    /// <summary>
    /// getNearFenceCell returns these as ints and initFence casts them back, so the declared order
    /// (eUp 0, eLeft 1, eDown 2, eRight 3) must stay as it is.
    /// </summary>
    private enum FenceDirection {
        eUp,
        eLeft,
        eDown,
        eRight
    }
    
    /// <summary>
    /// Values run from -1 to 2. getNextDirection draws Random.Range(-1, 2), which yields -1, 0 or
    /// 1, and casts it straight to this enum, so eLeft, eForward and eRight must keep those values.
    /// </summary>
    private enum FreePathDirection {
		eLeft = -1,
		eForward,
		eRight,
		eOnlyForward
	}

    /// <summary>
    /// Row indices below the length argument get plain Cells tagged with this field and their row
    /// as GlobalRow. The extra row, present only with withFinishLine, gets visible FinishCells. The
    /// one at column width / 2 is marked middle; for example, width 13 gives column 6.
    /// </summary>
    public Field( int width, int length, bool withFinishLine = true )
	{
	    isPlane = false;
		clouds = Object.FindObjectOfType( typeof(PoisonClouds) ) as PoisonClouds;
		planes = Object.FindObjectOfType( typeof(PlaneController) ) as PlaneController;
		if( withFinishLine ) {
			this.length = length + 1;
		} else {
			this.length = length;
		}
		this.width = width;
		fields = new Cell[this.length, this.width];
		for( int row = 0; row < this.length; row++ ) {
			for( int column = 0; column < this.width; column++ ) {
				// Compares with the length parameter, not this.length, so with a finish line only
				// the added last row falls into the else branch.
				if( row < length ) {
					Cell cell = new Cell( row, column );
                    cell.CurrentField = this;
                    cell.GlobalRow = row;
					fields[row, column] = cell;
				} else {
					if( withFinishLine ) {
                        FinishCell finish = new FinishCell(row, column);
						if( column == width / 2 ) {
							finish.isMiddle = true;
						}
						fields[row, column] = finish;
						fields[row, column].isHidden = false;
					}
				}
			}
		}
		// Every corner on the outer rim of the corner grid is set to eCant, so fence walks treat
		// the field border as already used.
		this.fenceWidth = this.width + 1;
		this.fenceLength = this.length + 1;
		this.fenceMatrix = new FenceState[this.fenceLength, this.fenceWidth];
		for( int row = 0; row < this.fenceLength; row++ ) {
			for( int column = 0; column < this.fenceWidth; column++ ) {
				if( row == 0 || row == this.fenceLength - 1 ) {
					this.fenceMatrix[row, column] = FenceState.eCant;
				}
				if( column == 0 || column == this.fenceWidth - 1 ) {
					this.fenceMatrix[row, column] = FenceState.eCant;
				}
			}
		}
	}

	public float getEtalonTime()
	{
		return this.etalonTime;
	}
	
	/// <summary>
	/// On the first call it creates the list with 0 and sets the index to 0. Later calls append the
	/// last value plus one and make that the current index; for example, [0, 1] becomes [0, 1, 2]
	/// with index 2.
	/// </summary>
	private void HandlePieces(){
		if (Field.Pieces == null)
		{
			Field.Pieces = new List<int>();
			Field.Pieces.Add (0);
			CurrentPieceIndex = 0;
		}
		else
		{
			int lastValue = Field.Pieces[Field.Pieces.Count - 1];
			int currentValue = lastValue + 1;
			CurrentPieceIndex = currentValue;
			Field.Pieces.Add (currentValue);
		}
	}
	
	public int CurrentPieceIndex
	{
		get 
		{
			return _currentPieceIndex;
		}
		set 
		{
			_currentPieceIndex = value;
		}
	}

	/// <summary>
	/// Add new cell to Field.
	/// </summary>
	/// <param name="cell">
	/// A <see cref="Cell"/>
	/// </param>
	private void addCell( Cell cell )
	{
		// Cells whose own row and column fail isInRange are silently dropped. This lets placement
		// code pass coordinates just outside the field without checks, though the bounds depend on
		// the game mode.
		if( isInRange( cell.row, cell.column ) ) {
			fields[cell.row, cell.column] = cell;
		}
	}
	
	//Возвращает клетку из глобального поля, только в режиме RANDOM, или для SURVIVAL
	public Cell GetGlobalCell(int globalRow, int column) {
		// Campaign has no global matrix, so it falls back to the local getCell. Note the
		// column-first argument order there.
		if (PlayerInfo.instance.gameMode == GameMode.eCampaign) {
			return getCell (column, globalRow);
		}
		// Rows and columns are checked against the global matrix dimensions; anything outside
		// yields null rather than an exception.
		int globalRows = GameFacade.instance.gameFactory.GlobalMatrix.GetLength (0);
		int globalColumns = GameFacade.instance.gameFactory.GlobalMatrix.GetLength (1);
		if (globalRow < globalRows && globalRow >= 0 && 
			column < globalColumns && column >= 0) {
			return GameFacade.instance.gameFactory.GlobalMatrix[globalRow, column];
		} else {
			return null;
		}
	}
	/// <summary>
	/// Find Cell in DynamicGlobalField using Row and Column(It's very important, work with multifield!)
	/// </summary>
	/// <returns>
	/// A <see cref="Cell"/>
	/// </returns>
	/// <param name="column">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <param name="row">
	/// A <see cref="System.Int32"/>
	/// </param>
	public Cell getCell(int column, int row) 
	{	
		// Out-of-range coordinates yield null. In Random and Survival, rows past this field are
		// read from neighbouring fields in the factory; for example, with length 30, row 32 maps
		// to row 2 of the next field.
		if (isInRange (row, column)) {
			if (PlayerInfo.instance.gameMode == GameMode.eCampaign) {
				return fields [row, column];
			} else {
				GameFactory gameFactory = GameFacade.instance.gameFactory;
				if (row >= this.length) {
					Field lowerField = gameFactory.GetField (gameFactory.currenFieldIndex + 1);
					return lowerField.fields [row - this.length, column];
				} else if (row < 0) {
					if (gameFactory.currenFieldIndex != 0) {
						Field upperField = gameFactory.GetField (gameFactory.currenFieldIndex - 1);
						return upperField.fields [upperField.length + row, column];
					} else {
						return fields [0, column];
					}
				} else {
					return fields [row, column];
				}
			}
		} else {
			return null;
		}
	}
	/// <summary>
	/// "Vector" cordinate System
	/// </summary>
	/// <param name="vertexNumber">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <returns>
	/// A <see cref="Cell"/>
	/// </returns>
	public Cell GetCell (int vertexNumber)
	{
		// Linear search using vertex number = width × row + column, computed from each cell's
		// stored row and column. With width 13, vertex 28 finds row 2, column 2. Returns null when
		// no cell matches.
		int width = fields.GetLength(1);
		Cell cell;
		int rows = fields.GetLength(0);
		
		for (int i = 0; i < rows; i++)
			for (int j = 0; j < width; j++)
		{
			cell = fields[i, j];
			int cellVal = width * cell.row + cell.column;
            if (vertexNumber == cellVal)
                return cell;
		}
		return null;
	}
	
	/// <summary>
	/// Проверка попадания в габариты поля
	/// </summary>
	/// <returns>
	/// A <see cref="System.Boolean"/>
	/// </returns>
	/// <param name="row">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <param name="col">
	/// A <see cref="System.Int32"/>
	/// </param>
	public bool isInRange( int row, int col )
	{		
		// Campaign accepts only cells inside this field. Random and Survival accept any row ≥ 0
		// within the column bounds, except rows at or past length when in Random on field index 2.
		// Negative rows are accepted only when this is not the first field.
		if (PlayerInfo.instance.gameMode == GameMode.eCampaign) {
			if (row >= 0 && row < length && col >= 0 && col < width) {
				return true;
			}
		} else if (PlayerInfo.instance.gameMode == GameMode.eRandom ||
				PlayerInfo.instance.gameMode == GameMode.eSurvival) {
			GameFactory gameFactory = GameFacade.instance.gameFactory;
			if (col >= 0 && col < width && row >= 0) {
				if (PlayerInfo.instance.gameMode == GameMode.eRandom && 
					gameFactory.currenFieldIndex == 2 && 
					row >= length) {
					return false;
				} else {
					return true;
				}
			}
			if (col >= 0 && col < width && row < 0 && gameFactory.currenFieldIndex != 0) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Изменение клетки в поле
	/// </summary>
	/// <param name="cell">
	/// A <see cref="Cell"/>
	/// </param>
	public void changeCell( Cell cell )
	{
		// No bounds check: the cell's own row and column must already be inside the grid, or the
		// array throws.
		fields[cell.row, cell.column] = cell;
	}

    /// <summary>
    /// Вычисление номера клетки
    /// </summary>
    /// <param name="row">
    /// A <see cref="System.Int32"/>
    /// </param>
    /// <param name="column">
    /// A <see cref="System.Int32"/>
    /// </param>
    private int CalculateVertexNumber(int row, int column) {
        // Uses the width of the current level from LevelsInfo, not this field's width, so the two
        // must agree for the number to match GetCell.
        LevelInfo levelInfo = LevelsInfo.instance.getLevelInfo(PlayerInfo.instance.currentLevel);
        return levelInfo.width * row + column;
    }

	/// <summary>
	/// Инициализация игрового поля
	/// </summary>
	/// <param name="levelInfo">
	/// A <see cref="LevelInfo"/>
	/// </param>
	public void init( LevelInfo levelInfo )
	{
		// These four values steer later generation: etalonTime feeds calculateTimeScore,
		// markerCount feeds mineCheck, and the two segment counts feed initFreePath.
		this.etalonTime = levelInfo.etalonTime;
		this.markerCount = levelInfo.markerValue;
		this.verticalCount = levelInfo.segmentVerticalLineValue;
		this.horizontalCount = levelInfo.segmentHorizontalLineValue;


		// The path is laid first, so later placement, which only takes plain Cell cells, never
		// covers it.
		initFreePath (levelInfo);

        // elementCount is reset for every option, so each option gets its own placement limit.
        foreach( LevelOptionInfo param in levelInfo.options ) {
            this.elementCount = param.limit;
            if( param.type == LevelOptionInfo.Type.eWallGate ) {
                initGate( param );
            }
            if( param.type == LevelOptionInfo.Type.eBonusGate) {
                initBonusGate( param);
            }
            // This chain is separate from the two gate checks above, so a gate option still falls
            // through these comparisons without matching any.
            if( param.type == LevelOptionInfo.Type.eBunker ) {
                initBunker( param );
            } else if( param.type == LevelOptionInfo.Type.eSwamp ) {
                initCluster( param);
            } else if( param.type == LevelOptionInfo.Type.eRock ) {
                initCluster( param);
            } else if( param.type == LevelOptionInfo.Type.eWall ) {
                initCluster( param);
            } else if( param.type == LevelOptionInfo.Type.eCloudOfGas ) {
                this.clouds.addCloud( (CloudOfGasOptionInfo)param );
            } else if ( param.type == LevelOptionInfo.Type.eAirplane ) {
                planes.addPlane((AirplaneOptionInfo) param);
                this.isPlane = true;
            }
        }
		// Mines are placed only after all obstacles exist, so they land on cells that are still
		// free. Each mine raises the BombCount of its 3×3 block.
		foreach( LevelOptionInfo param in levelInfo.options ) {
			if( param.type == LevelOptionInfo.Type.eMines ) {
				initSingleObject( param, 0 );
			} else if( param.type == LevelOptionInfo.Type.eBigMine ) {
				initSingleObject( param, 2 );
			}
		}
		// Bonuses come after mines because placing a bonus copies the mine counters the replaced
		// cell has already collected.
		foreach( LevelOptionInfo param in levelInfo.options ) {
			if( param.type == LevelOptionInfo.Type.eBonus ) {
				initSingleObject( param, 1 );
			} else if( param.type == LevelOptionInfo.Type.ePalm ) {
				initSingleObject( param, 3 );
			}
		}
		// The fence corner grid reads final cell types, so it must be built after every
		// cell-replacing step and before any fence is drawn.
		initFenceMatrix();
        foreach (LevelOptionInfo param in levelInfo.options){
            if( param.type == LevelOptionInfo.Type.eFence) {
                initFence(param);
            }
        }
        // Sizing runs last so it sees every rock. Rocks that already have a size, such as gate
        // walls, palms and bonus-gate corners, are left alone.
        checkRockSize();
	}

    /// <summary>
    /// Applies the fixed layout and then the mine, bonus, cloud and plane options. With an empty
    /// option list the fixed layout is never applied.
    /// </summary>
    public void initWithoutConfig(LevelInfo levelInfo) {
        foreach( LevelOptionInfo param in levelInfo.options ) {
            // Called once per option, before that option is handled, so the same fixed cells are
            // replaced with new objects on every pass.
            initHardCode();
            if (param.type == LevelOptionInfo.Type.eMines) {
                initSingleObject(param, 0);
            } else if (param.type == LevelOptionInfo.Type.eBigMine) {
                initSingleObject(param, 2);
            } else if (param.type == LevelOptionInfo.Type.eBonus) {
                initSingleObject(param, 1);
            } else if (param.type == LevelOptionInfo.Type.eCloudOfGas) {
                this.clouds.addCloud((CloudOfGasOptionInfo) param);
            } else if ( param.type == LevelOptionInfo.Type.eAirplane ) {
                planes.addPlane((AirplaneOptionInfo) param);
            }
        }
    }

    /// <summary>
    /// Only lays the 3×3 path block from classicPath; no mines or obstacles are added here.
    /// </summary>
    public void initClassic() {
        classicPath();
    }
	
	/// <summary>
	/// Fixed layout for a field of at least 30 rows and 13 columns. Cells outside the grid are
	/// dropped by addCell. The fence lines at the end index fields directly, so they need at least
	/// 28 rows and 12 columns or the array throws.
	/// </summary>
	public void initHardCode() {


		this .addCell(new WallCell (8, 2));
		this.addCell (new WallCell(7, 2));
		this.addCell (new WallCell(7, 3));
		this.addCell (new WallCell(7, 4));
		this.addCell(new WallCell(8, 4));
		
		this.addCell(new WallCell (14, 7));
		this.addCell (new WallCell(15, 7));
		this.addCell (new WallCell(16, 7));
		this.addCell(new WallCell(16, 8));
		
		this.addCell(new WallCell (24, 6));
		this.addCell (new WallCell(24, 7));
		this.addCell (new WallCell(25, 7));
		this.addCell(new WallCell(25, 8));
		
		// A bunker is a 2×2 block: BunkerCellMain sits at the top-left index and three BunkerCells
		// point back to it.
		BunkerCellMain main1 = new BunkerCellMain (15, 5);
		this.addCell(main1);
		this.addCell (new BunkerCell(15, 6, main1));
		this.addCell (new BunkerCell(16, 5, main1));
		this.addCell (new BunkerCell(16, 6, main1));
		
		BunkerCellMain main2 = new BunkerCellMain (22, 10);
		this.addCell(main2);
		this.addCell (new BunkerCell(22, 11, main2));
		this.addCell (new BunkerCell(23, 10, main2));
		this.addCell (new BunkerCell(23, 11, main2));
		
		BunkerCellMain main3 = new BunkerCellMain (25, 2);
		this.addCell(main3);
		this.addCell (new BunkerCell(25, 3, main3));
		this.addCell (new BunkerCell(26, 2, main3));
		this.addCell (new BunkerCell(26, 3, main3));
		
		this.addCell(new RockCell (2, 5));
		
		this.addCell(new RockCell (3, 2));
		this.addCell (new RockCell(3, 3));
		this.addCell (new RockCell(3, 4));
		this.addCell (new RockCell(4, 2));
		this.addCell (new RockCell(4, 3));
		this.addCell (new RockCell(4, 4));
		this.addCell (new RockCell(4, 5));
		this.addCell (new RockCell(5, 2));
		this.addCell (new RockCell(5, 3));
		this.addCell(new RockCell (5, 4));
		this.addCell(new RockCell (5, 5));
		
		this.addCell(new RockCell (11, 9));
		this.addCell (new RockCell(11, 10));
		this.addCell (new RockCell(11, 11));
		this.addCell (new RockCell(11, 12));
		this.addCell (new RockCell(12, 11));
		this.addCell (new RockCell(12, 12));
		
		this.addCell(new RockCell (7, 9));
		this.addCell (new RockCell(8, 0));
		this.addCell (new RockCell(11, 6));
		this.addCell (new RockCell(14, 2));
		this.addCell (new RockCell(16, 11));
		this.addCell (new RockCell(18, 1));
		this.addCell (new RockCell(19, 3));
		this.addCell (new RockCell(19, 4));
		this.addCell (new RockCell(21, 4));
		this.addCell (new RockCell(21, 5));
		this.addCell (new RockCell(20, 3));
		this.addCell (new RockCell(20, 4));
		this.addCell (new RockCell(20, 5));
		this.addCell (new RockCell(20, 6));
		this.addCell (new RockCell(21, 7));
		this.addCell (new RockCell(26, 11));
		this.addCell (new RockCell(28, 9));
		this.addCell (new RockCell(28, 10));
		this.addCell (new RockCell(28, 11));
		this.addCell (new RockCell(28, 12));
		this.addCell (new RockCell(29, 10));
		this.addCell (new RockCell(29, 11));
		this.addCell (new RockCell(29, 2));
		
		this.addCell(new SwampCell (3, 9));
		this.addCell (new SwampCell(3, 10));
		this.addCell (new SwampCell(3, 11));
		this.addCell (new SwampCell(4, 10));
		this.addCell (new SwampCell(4, 11));
		this.addCell (new SwampCell(5, 10));
		this.addCell (new SwampCell(9, 2));
		this.addCell (new SwampCell(9, 3));
		this.addCell (new SwampCell(10, 1));
		this.addCell (new SwampCell(10, 2));
		this.addCell (new SwampCell(10, 3));
		this.addCell (new SwampCell(11, 0));
		this.addCell (new SwampCell(11, 1));
		this.addCell (new SwampCell(11, 2));
		this.addCell (new SwampCell(17, 8));
		this.addCell (new SwampCell(17, 9));
		this.addCell (new SwampCell(17, 10));
		this.addCell (new SwampCell(18, 9));
		this.addCell (new SwampCell(18, 10));
		this.addCell (new SwampCell(18, 11));
		this.addCell (new SwampCell(19, 10));
		this.addCell (new SwampCell(19, 11));
		this.addCell (new SwampCell(20, 2));
		this.addCell (new SwampCell(21, 2));
		this.addCell (new SwampCell(21, 3));
		this.addCell (new SwampCell(22, 3));
		this.addCell (new SwampCell(22, 4));
		this.addCell (new SwampCell(27, 0));
		this.addCell (new SwampCell(28, 0));
		this.addCell (new SwampCell(29, 0));
		this.addCell (new SwampCell(28, 1));
		this.addCell(new SwampCell (29, 1));
		
		// A fence edge is stored on one cell only; isContainFence also checks the neighbour's
		// opposite side, so storing one side is enough.
		this.fields[7, 11].addFence(Fence.eLeft);
		this.fields[7, 11].addFence(Fence.eDown);
		
		this.fields[8, 10].addFence(Fence.eLeft);
		this.fields[8, 10].addFence(Fence.eDown);
		
		this.fields[9, 9].addFence(Fence.eDown);
		this.fields[9, 8].addFence(Fence.eDown);
		
		this.fields[13, 3].addFence(Fence.eLeft);
		this.fields[13, 3].addFence(Fence.eDown);
		
		this.fields[15, 2].addFence(Fence.eUp);
		this.fields[15, 2].addFence(Fence.eRight);
		this.fields[14, 3].addFence(Fence.eLeft);
		
		this.fields[13, 9].addFence(Fence.eLeft);
		this.fields[13, 9].addFence(Fence.eUp);
		
		this.fields[14, 10].addFence(Fence.eLeft);
		this.fields[14, 10].addFence(Fence.eUp);
		
		this.fields[14, 11].addFence(Fence.eUp);
		
		this.fields[25, 5].addFence(Fence.eLeft);
		this.fields[25, 5].addFence(Fence.eUp);
		
		this.fields[27, 6].addFence(Fence.eLeft);
		this.fields[27, 6].addFence(Fence.eUp);
		
		this.fields[26, 6].addFence(Fence.eLeft);
		
	}
	
	/// <summary>
	/// Lays a 3×3 block of PathCells centred on (length / 2, width / 2). For example, length 31 and
	/// width 13 give rows 14–16 and columns 5–7.
	/// </summary>
	private void classicPath() {
		int middleRow = length / 2;
		int middleColumn = width / 2;
		for( int row = middleRow - 1; row <= middleRow + 1; row++ ) {
			int column = middleColumn - 1;
			while( column <= middleColumn + 1 ) {
				addCell( new PathCell( row, column++ ) );
			}
		}
	}

	/// <summary>
	/// Построение пути(дорожка без тупиков)
	/// </summary>
	/// <param name="levelInfo">
	/// A <see cref="LevelInfo"/>
	/// </param>
	private void initFreePath( LevelInfo levelInfo ) {
		// horizontalSectionCount counts straight rows since the last sideways run and is compared
		// with verticalCount to force turns.
		int horizontalSectionCount = 0;
		int avarangeValue = levelInfo.difficulty;
		// Difficulty is the intended total number of path cells. This gives the extra cells per
		// inner row beyond a straight line. For example, difficulty 50 and length 30 give 20 / 28
		// ≈ 0.71, which getRotateChance turns into 60.
		float startAvarange = (avarangeValue - length) / (length - 2.0f);
		int rotateChance = getRotateChance( startAvarange );
		// Random.Range with int arguments excludes the maximum, so the start column is 0 to width
		// − 1.
		int currentVerticalValue = Random.Range (0, width);
		int totalCount = 0;
		this.addCell( new PathCell( 0, currentVerticalValue ) );
		totalCount++;

		int currentHorizontalValue = currentVerticalValue;
		FreePathDirection previousDirection = FreePathDirection.eForward;
		FreePathDirection nextDirection = previousDirection;

		// Covers rows 1 to length − 2; row 0 was set above and the final row is added after the
		// loop.
		for( int row = 1; row < length - 1; row++ ) {
			nextDirection = getNextDirection( previousDirection, rotateChance );
			int horizontalLength = 0;
			float difficult = 0;
			// Once the count reaches verticalCount − 1 (2 when verticalCount is 3), a sideways
			// turn is forced. At the left edge it goes right, at the right edge it goes left, and
			// otherwise a coin flip decides.
			if( horizontalSectionCount + 2 > verticalCount ) {
				horizontalSectionCount = 0;
				if( currentHorizontalValue == 0 ) {
					nextDirection = FreePathDirection.eRight;
				} else if( currentHorizontalValue == width - 1 ) {
					nextDirection = FreePathDirection.eLeft;
				} else {
					int horizontalDirection = Random.Range( 0, 2 );
					if( horizontalDirection == 0 ) {
						nextDirection = FreePathDirection.eRight;
					} else {
						nextDirection = FreePathDirection.eLeft;
					}
				}
			}
			if( nextDirection == FreePathDirection.eLeft || nextDirection == FreePathDirection.eRight ) {
				// Remaining budget per remaining row: (difficulty − cells so far − rows left) /
				// rows left. For example, 50, 10 so far, row 5 of 30 give (50 − 10 − 24) / 24 ≈
				// 0.67.
				difficult = ( avarangeValue - totalCount - ( length - (row + 1.0f ) ) ) / ( length - (row + 1 ) );
				// The int cast applies to difficult before doubling. A budget of 1.5 gives
				// Random.Range(1, 3), a run of 1 or 2; a budget of 0.67 gives Random.Range(1, 1),
				// which returns 1.
				horizontalLength = Random.Range( 1, (int)difficult * 2 + 1 );
				// With no budget left the run is zero cells, and rotateChance drops to 0 for the
				// rest of the path, so only forced turns remain.
				if( difficult <= 0 ) {
					horizontalLength = 0;
					rotateChance = 0;
				}
				if( nextDirection == FreePathDirection.eRight ) {
					int tempColumnValue = 0;
					// The run is clamped at the right edge. totalCount is added here, before the
					// horizontalCount cap below, so it counts the uncapped run.
					if( currentHorizontalValue + horizontalLength > width - 1 ) {
						tempColumnValue = width - 1;
						totalCount+= tempColumnValue - currentHorizontalValue + 1;
					} else {
						tempColumnValue = currentHorizontalValue + horizontalLength;
						totalCount+= tempColumnValue - currentHorizontalValue + 1;
					}
					// Caps the run at horizontalCount cells including the start column; for
					// example, from column 4 with horizontalCount 3 the run ends at column 6 at
					// most.
					if( tempColumnValue - currentHorizontalValue + 1 > horizontalCount ) {
						tempColumnValue = currentHorizontalValue + horizontalCount - 1;
					}
					for( int column = currentHorizontalValue; column <= tempColumnValue; column++ ) {
						addCell( new PathCell( row, column ) );
					}
					// A zero-length run counts as a straight row toward the forced-turn limit.
					if( tempColumnValue - currentHorizontalValue == 0 ) {
						horizontalSectionCount++;
					}
					currentHorizontalValue = tempColumnValue;
					// Reaching the right edge sets eOnlyForward, so getNextDirection must go
					// straight on the next row; otherwise the straight-row count restarts.
					if( tempColumnValue == width - 1 ) {
						previousDirection = FreePathDirection.eOnlyForward;
					} else {
						horizontalSectionCount = 0;
						previousDirection = nextDirection;
					}
				} else if( nextDirection == FreePathDirection.eLeft ) {
					int tempColumnValue = 0;
					if( currentHorizontalValue - horizontalLength < 0 ) {
						tempColumnValue = 0;
						totalCount+= currentHorizontalValue - tempColumnValue + 1;
					} else {
						tempColumnValue = currentHorizontalValue - horizontalLength;
						totalCount+= currentHorizontalValue - tempColumnValue + 1;
					}
					if( currentHorizontalValue - tempColumnValue + 1 > horizontalCount ) {
						tempColumnValue = currentHorizontalValue - horizontalCount + 1;
					}
					// Mirrors the right-hand case: clamp at column 0, cap at horizontalCount
					// cells, then lay cells walking leftward.
					for( int column = currentHorizontalValue; column >= tempColumnValue; column-- ) {
						addCell( new PathCell( row, column ) );
					}
					if( currentHorizontalValue - tempColumnValue == 0 ) {
						horizontalSectionCount++;
					}
					currentHorizontalValue = tempColumnValue;
					if( tempColumnValue == 0 ) {
						previousDirection = FreePathDirection.eOnlyForward;
					} else {
						horizontalSectionCount = 0;
						previousDirection = nextDirection;
					}
				}
			} else {
				// A straight row lays one cell in the current column and adds to the straight-row
				// count used by the forced-turn rule.
				horizontalSectionCount++;
				addCell( new PathCell( row, currentHorizontalValue ) );
				// After an edge stop, the left edge resumes normal forward choice. The right edge
				// becomes eLeft, so the next row may keep running left with rotateChance.
				if( previousDirection == FreePathDirection.eOnlyForward && currentHorizontalValue == 0 ) {
					previousDirection = FreePathDirection.eForward;
				} else if( previousDirection == FreePathDirection.eOnlyForward && currentHorizontalValue == width - 1 ) {
					previousDirection = FreePathDirection.eLeft;
				} else {
					previousDirection = FreePathDirection.eForward;
				}
				totalCount++;
			}
		}
		// Closes the path on row levelInfo.length − 1 in the column the loop ended on.
		this.addCell( new PathCell( levelInfo.length - 1, currentHorizontalValue ) );
		totalCount++;
	}

	/// <summary>
	/// Maps the extra-cells-per-row ratio to a percentage: above 2 gives 90, above 1 gives 70,
	/// above 0.5 gives 60, above 0 gives 30, otherwise 0. For example, 0.71 gives 60.
	/// </summary>
	private int getRotateChance( float startAverage ) {
		if( startAverage > 2 ) {
			startAverage = 90;
		} else if( startAverage > 1 ) {
			startAverage = 70;
		} else if( startAverage > 0.5 ) {
			startAverage = 60;
		} else if( startAverage > 0 ) {
			startAverage = 30;
		} else if( startAverage <= 0 ) {
			startAverage = 0;
		}
		return (int)startAverage;
	}

	/// <summary>
	/// From forward, MathUtil.probability(rotateChance) decides whether to turn, and the draw
	/// repeats until it yields left or right. From left or right, the same test decides whether to
	/// keep going that way or go forward. eOnlyForward always goes forward.
	/// </summary>
	private FreePathDirection getNextDirection( FreePathDirection previousDirection, int rotateChance ) {
		if( previousDirection == FreePathDirection.eForward ) {
			if( MathUtil.probability( rotateChance ) ) {
				FreePathDirection nextDirection = FreePathDirection.eForward;
				while( nextDirection != FreePathDirection.eLeft && nextDirection != FreePathDirection.eRight ) {
					nextDirection = (FreePathDirection)Random.Range( -1, 2 );
				}
				return nextDirection;
			} else {
				return FreePathDirection.eForward;
			}
		} else if( previousDirection == FreePathDirection.eLeft ) {
			if( MathUtil.probability( rotateChance ) ) {
				return FreePathDirection.eLeft;
			} else {
				return FreePathDirection.eForward;
			}
		} else if( previousDirection == FreePathDirection.eRight ) {
			if( MathUtil.probability( rotateChance ) ) {
				return FreePathDirection.eRight;
			} else {
				return FreePathDirection.eForward;
			}
		} else if( previousDirection == FreePathDirection.eOnlyForward ) {
			return FreePathDirection.eForward;
		}
		return FreePathDirection.eForward;
	}
	
	/// <summary>
	/// The gate row is drawn from begin to end − 1. The row must have a row below it, since the
	/// test reads gateRow + 1 directly.
	/// </summary>
	private void initGate( LevelOptionInfo levelParam )
	{
		// Every column of the gate row becomes an eWall rock except the first column where both
		// this row and the next hold PathCells. If no column qualifies, the whole row is wall and
		// no gate is made, but a key is still placed.
		int gateRow = Random.Range( levelParam.begin, levelParam.end );
		bool isFirstPathCell = false;
		for( int column = 0; column < width; column++ ) {
			if (fields [gateRow, column] is PathCell && 
				fields [gateRow + 1, column] is PathCell && !isFirstPathCell) {
				GateCell gateCell = new GateCell( gateRow, column );
				gateCell.gateType = GateType.eGate;
				addCell( gateCell );

				// Lays a patch of path cells: the cell above the gate plus a 3-wide block on the
				// two rows below, skipping FinishCells. At column 0 or width − 1, getCell returns
				// null for the outer column and addCell drops it.
				if (!(getCell (column, gateRow - 1) is FinishCell)) {
					addCell( new PathCell( gateRow - 1, column ) );
				}
				if (!(getCell (column - 1, gateRow + 1) is FinishCell)) {
					addCell( new PathCell( gateRow + 1, column - 1 ) );
				}
				if (!(getCell (column + 1, gateRow + 1) is FinishCell)) {
					addCell( new PathCell( gateRow + 1, column + 1 ) );
				}
				if (!(getCell (column, gateRow + 1) is FinishCell)) {
					addCell( new PathCell( gateRow + 1, column ) );
				}
				if (!(getCell (column + 1, gateRow + 2) is FinishCell)) {
					addCell( new PathCell( gateRow + 2, column + 1 ) );
				}
				if (!(getCell (column, gateRow + 2) is FinishCell)) {
					addCell( new PathCell( gateRow + 2, column ) );
				}
				if (!(getCell (column - 1, gateRow + 2) is FinishCell)) {
					addCell( new PathCell( gateRow + 2, column - 1 ) );
				}
				isFirstPathCell = true;
			} else {
				RockCell rockCell = new RockCell( gateRow, column );
				rockCell.rockSize = RockCell.RockSize.eWall;
				addCell( rockCell );
			}
		}
		// Every gate gets a key placed within four rows above it.
		initKey( gateRow );
	}
    
    /// <summary>
    /// Builds a 3×3 block around a random cell: a visible MegaBonusCell in the centre, GateCells on
    /// the four sides, corner rocks on the diagonals, and then a key above it. Cells falling
    /// outside the grid are dropped by addCell.
    /// </summary>
    private void initBonusGate(LevelOptionInfo levelParam)
    {
        int centralRow = Random.Range(levelParam.begin, levelParam.end);
        int centralColumn = Random.Range(0, width);
	    MegaBonusCell bonusCell = new MegaBonusCell (centralRow, centralColumn);
	    bonusCell.isHidden = false;
	    addCell (bonusCell);
        for( int row = centralRow - 1; row <= centralRow + 1; row++ ) {
            for( int column = centralColumn - 1; column <= centralColumn + 1; column++ ) {
                if( row == centralRow && column == centralColumn ) {
                } else if( row == centralRow || column == centralColumn ) {
                    GateCell gateCell = new GateCell( row, column );
                    // Each side gate's type is set by its position: the cell at row − 1 gets eBot,
                    // column + 1 gets eRight, row + 1 gets eTop and column − 1 gets eLeft.
                    if( row == centralRow - 1 && column == centralColumn ) {
                        gateCell.gateType = GateType.eBot;
                    } else if( row == centralRow && column == centralColumn + 1 ) {
                        gateCell.gateType = GateType.eRight;
                    } else if( row == centralRow + 1 && column == centralColumn ) {
                        gateCell.gateType = GateType.eTop;
                    } else if( row == centralRow && column == centralColumn - 1 ) {
                        gateCell.gateType = GateType.eLeft;
                    }
                    addCell( gateCell );
                } else {
                    // Each diagonal rock gets a fixed corner size, so checkRockSize skips it.
                    RockCell rockCell = new RockCell( row, column );
                    if( row == centralRow - 1 && column == centralColumn - 1 ) {
                        rockCell.rockSize = RockCell.RockSize.eCornerLB;
                    } else if( row == centralRow - 1 && column == centralColumn + 1 ) {
                        rockCell.rockSize = RockCell.RockSize.eCornerRB;
                    } else if( row == centralRow + 1 && column == centralColumn - 1 ) {
                        rockCell.rockSize = RockCell.RockSize.eCornerLT;
                    } else if( row == centralRow + 1 && column == centralColumn + 1 ) {
                        rockCell.rockSize = RockCell.RockSize.eCornerRT;
                    }
                    addCell( rockCell );
                }
            }
        }
        initKey( centralRow );
    }
	
	/// <summary>
	/// The key row is drawn from max(row − 4, 0) up to row − 2, because the upper bound of
	/// Random.Range is excluded; for example, a gate at row 10 puts the key on rows 6–8.
	/// </summary>
	private void initKey( int row ) {
		int border = row - 4;
		if( border < 0 ) {
			border = 0;
		}
		int keyRow = 0;
		int keyColumn = 0;
		while( true ) {
			// Redraws until the cell is neither GateCell nor RockCell. Any other cell type,
			// including path or bonus cells, can be replaced by the key.
			keyRow = Random.Range( border, row - 1 );
			keyColumn = Random.Range( 0, width );
			if( !(fields[keyRow, keyColumn] is GateCell) && !(fields[keyRow, keyColumn] is RockCell) ) {
				break;
			}
		}
		BonusCell keyCell = new BonusCell( keyRow, keyColumn, typeof(KeyBonus) );
		addCell( keyCell );
		// Type 1 adds one to bonusMarkerCount across the key's 3×3 block, including the key cell.
		doSomethingWithNearCell( keyCell, 1 );
	}

	/// <summary>
	/// Объекты, добавляемые по одному к клетке
	/// </summary>
	/// <param name="levelParam">
	/// A <see cref="LevelOptionInfo"/>
	/// </param>
	/// <param name="type">
	/// A <see cref="System.Int32"/>
	/// </param>
	private void initSingleObject( LevelOptionInfo levelParam, int type )
	{
		// Option rows are 1-based: rows begin − 1 to end − 1 are used. Type 0 is a mine, 1 a
		// bonus, 2 a big mine and 3 a palm.
		int freeCells = 0;
		int column = 0;
		for( int row = levelParam.begin - 1; row < levelParam.end; row++ ) {
			// Each row gets at most min(quantity, free cells) attempts. A failed probability roll
			// leaves the drawn cell free, so later attempts may pick it again.
			if( getFreeCells( row ) < levelParam.quantity ) {
				freeCells = getFreeCells( row );
			} else {
				freeCells = levelParam.quantity;
			}
			for( int n = 1; n <= freeCells; n++ ) {
				Cell tempCell = getFreeCell( row );
				if( tempCell == null ) {
					break;
				}
				column = tempCell.column;
				// The option's probability, a fraction, is scaled by 100 and passed to
				// MathUtil.probability as a whole percentage; for example, 0.35 becomes 35.
				if( MathUtil.probability( (int)( levelParam.probability * 100 ) ) ) {
					// mineCheck refuses the mine when any cell in the 3×3 block already has
					// BombCount ≥ markerCount. With markerCount 3, a neighbour that already counts
					// 3 blocks it.
					if( type == 0 && mineCheck( row, column, markerCount ) ) {
						// The new cell object replaces the old one, so the counters earlier
						// placements added to the old object are copied across before the swap.
						int tempCount = fields[row, column].BombCount;
						int tempmMarkerCount = fields[row, column].bonusMarkerCount;
						int tempmBigMineCount = fields[row, column].bigMineCount;
						MineCell mineCell = new MineCell( row, column );
						mineCell.bonusMarkerCount = tempmMarkerCount;
						mineCell.BombCount = tempCount;
						mineCell.bigMineCount = tempmBigMineCount;
						addCell( mineCell );
						// Type 3 adds one to BombCount on every cell of the 3×3 block, the mine's
						// own cell included.
						doSomethingWithNearCell( mineCell, 3 );
					}
					if( type == 1 && bonusCheck( row, column ) ) {
						int tempCount = fields[row, column].BombCount;
						int tempmMarkerCount = fields[row, column].bonusMarkerCount;
						int tempmBigMineCount = fields[row, column].bigMineCount;
						BonusCell bonusCell = new BonusCell( row, column, InventoryFactory.instance.getRandomBonus (((BonusOptionInfo)levelParam).subOptionsInfos) );
						bonusCell.bonusMarkerCount = tempmMarkerCount;
						bonusCell.BombCount = tempCount;
						bonusCell.bigMineCount = tempmBigMineCount;
						addCell( bonusCell );
						doSomethingWithNearCell( bonusCell, 1 );
					}
					if( type == 2 && mineCheck( row, column, markerCount ) ) {
						int tempCount = fields[row, column].BombCount;
						int tempmMarkerCount = fields[row, column].bonusMarkerCount;
						int tempmBigMineCount = fields[row, column].bigMineCount;
						BigMineCell bigMineCell = new BigMineCell( row, column );
						bigMineCell.bonusMarkerCount = tempmMarkerCount;
						bigMineCell.BombCount = tempCount;
						bigMineCell.bigMineCount = tempmBigMineCount;
						addCell( bigMineCell );
						// A big mine raises bigMineCount and BombCount across its block, so it
						// counts as a bomb for flag checks too.
						doSomethingWithNearCell( bigMineCell, 4 );
						doSomethingWithNearCell( bigMineCell, 3 );
					}
					if( type == 3 ) {
						RockCell palmCell = new RockCell( row, column );
						palmCell.rockSize = RockCell.RockSize.ePalm;
						addCell( palmCell );
					}
				}
			}
		}
	}

	/// <summary>
	/// Проверка на примыкание мины
	/// </summary>
	/// <param name="cellRow">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <param name="cellColumn">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <param name="maxCount">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <returns>
	/// A <see cref="System.Boolean"/>
	/// </returns>
	private bool mineCheck( int cellRow, int cellColumn, int maxCount )
	{
		// The 3×3 window is clamped to the grid, so edge cells check only the neighbours that
		// exist; for example, (0, 0) checks rows 0–1 and columns 0–1.
		int startRow = cellRow - 1;
		if( startRow < 0 ) {
			startRow = 0;
		}
		int endRow = cellRow + 1;
		if( endRow >= length ) {
			endRow = length - 1;
		}
		int startColumn = cellColumn - 1;
		if( startColumn < 0 ) {
			startColumn = 0;
		}
		int endColumn = cellColumn + 1;
		if( endColumn >= width ) {
			endColumn = width - 1;
		}
		for( int row = startRow; row <= endRow; row++ ) {
			for( int column = startColumn; column <= endColumn; column++ ) {
				if( fields[row, column].BombCount >= maxCount ) {
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Проверка наличия бонуса на соседних клетках
	/// </summary>
	/// <param name="cellRow">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <param name="cellColumn">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <returns>
	/// A <see cref="System.Boolean"/>
	/// </returns>
	private bool bonusCheck( int cellRow, int cellColumn )
	{
		// Only the four orthogonal neighbours are checked, so two bonuses may still touch
		// diagonally.
		int row = cellRow;
		int column = cellColumn;
		if( ((row + 1) < length && fields[row + 1, column] is BonusCell) || ((row - 1) >= 0 && fields[row - 1, column] is BonusCell) || ((column + 1) < width && fields[row, column + 1] is BonusCell) || ((column - 1) >= 0 && fields[row, column - 1] is BonusCell) ) {
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Добавление чисел для мин
	/// </summary>
	public void initNumbers()
	{
		// Recomputes every BombCount from scratch, overwriting the counts kept during placement.
		// Non-mines get their mine neighbours, and mines get their mine neighbours plus one for
		// themselves. For example, a mine next to one other mine gets 2.
		for( int row = 0; row < length; row++ ) {
			for( int column = 0; column < width; column++ ) {
				// Exact type comparisons, so subclasses of MineCell or BigMineCell would not count
				// as mines here.
				if( !fields[row, column].GetType().Equals( typeof(MineCell) ) && !fields[row, column].GetType().Equals( typeof(BigMineCell) ) ) {
					fields[row, column].BombCount = getAdjacentCellCount( row, column, typeof(MineCell) ) + getAdjacentCellCount( row, column, typeof(BigMineCell) );
				} else if( fields[row, column].GetType().Equals( typeof(MineCell) ) || fields[row, column].GetType().Equals( typeof(BigMineCell) ) ) {
					fields[row, column].BombCount = getAdjacentCellCount( row, column, typeof(MineCell) ) + getAdjacentCellCount( row, column, typeof(BigMineCell) ) + 1;
				}
			}
		}
	}

	
	/// <summary>
	/// Инициализация забора
	/// </summary>
	/// <param name="levelParam">
	/// A <see cref="LevelOptionInfo"/>
	/// </param>
	private void initFence( LevelOptionInfo levelParam )
	{
		// The walk starts at a random corner on rows begin − 1 to end and any corner column. Its
		// length is quantity / 2 to quantity steps; for example, 6 gives 3 to 6.
		int fenceBeginRow = Random.Range( levelParam.begin - 1, levelParam.end + 1 );
		int fenceBeginColumn = Random.Range( 0, fenceWidth );
		FenceDirection fenceDir = FenceDirection.eDown;
		int minFenceSize = Random.Range( levelParam.quantity / 2, levelParam.quantity + 1 );
		// One probability roll decides whether the whole fence is drawn.
		if( MathUtil.probability( (int)( levelParam.probability * 100 ) ) ) {
			for( int size = 1; size <= minFenceSize; size++ ) {
				// A result of -1 means no usable direction, which ends the fence early with the
				// edges drawn so far kept.
				int nextDir = getNearFenceCell( fenceBeginRow, fenceBeginColumn, fenceDir, levelParam );
				if( nextDir == -1 ) {
					return;
				}
				fenceDir = (FenceDirection)nextDir;
				// Puts one fence edge on the cell beside this step and marks the corner being left
				// as eFence, so later steps will not re-enter it from a used corner.
				AddFenceToCell( fenceBeginRow, fenceBeginColumn, fenceDir );
				fenceMatrix[fenceBeginRow, fenceBeginColumn] = FenceState.eFence;
				// eDown lowers the row index and eUp raises it, matching the cell sides
				// AddFenceToCell chooses.
				if( fenceDir == FenceDirection.eDown ) {
					fenceBeginRow--;
				} else if( fenceDir == FenceDirection.eUp ) {
					fenceBeginRow++;
				} else if( fenceDir == FenceDirection.eLeft ) {
					fenceBeginColumn--;
				} else if( fenceDir == FenceDirection.eRight ) {
					fenceBeginColumn++;
				}
			}
		}
	}

	/// <summary>
	/// Поиск соседней точки для забора
	/// </summary>
	/// <param name="row">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <param name="col">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <param name="prevDir">
	/// A <see cref="FenceDirection"/>
	/// </param>
	/// <param name="param">
	/// A <see cref="LevelOptionInfo"/>
	/// </param>
	/// <returns>
	/// A <see cref="System.Int32"/>
	/// </returns>
	private int getNearFenceCell( int row, int col, FenceDirection prevDir, LevelOptionInfo param )
	{
		if( row < 0 && row >= length && col < 0 && col >= width ) {
			return -1;
		}
		// Collects the directions the walk may take from this corner. Vertical moves must stay
		// inside the option's row range: down needs row − 1 ≥ begin, and up needs row + 1 < end.
		ArrayList possibles = new ArrayList();
		// From an open corner any in-bounds direction is allowed, even toward eCant or eFence
		// corners. From an eFence or eCant corner only open neighbour corners qualify.
		if( fenceMatrix[row, col] == FenceState.eNone ) {
			if( ((row - 1) >= 0) && ((row - 1) > ( param.begin - 1 )) ) {
				possibles.Add( FenceDirection.eDown );
			}
			if( ((row + 1) < fenceLength) && ((row + 1) < ( param.end )) ) {
				possibles.Add( FenceDirection.eUp );
			}
			if( (col - 1) >= 0 ) {
				possibles.Add( FenceDirection.eLeft );
			}
			if( (col + 1) < fenceWidth ) {
				possibles.Add( FenceDirection.eRight );
			}
		} else if( fenceMatrix[row, col] == FenceState.eFence ) {
			if( ((row - 1) >= 0) && ((row - 1) > ( param.begin - 1 ))  && fenceMatrix[row - 1, col] == FenceState.eNone ) {
				possibles.Add( FenceDirection.eDown );
			}
			if( ((row + 1) < fenceLength) && ((row + 1) < ( param.end )) && fenceMatrix[row + 1, col] == FenceState.eNone ) {
				possibles.Add( FenceDirection.eUp );
			}
			if( ((col - 1) >= 0) && fenceMatrix[row, col - 1] == FenceState.eNone ) {
				possibles.Add( FenceDirection.eLeft );
			}
			if( ((col + 1) < fenceWidth) && fenceMatrix[row, col + 1] == FenceState.eNone ) {
				possibles.Add( FenceDirection.eRight );
			}
		} else if( fenceMatrix[row, col] == FenceState.eCant ) {
			if( ((row - 1) >= 0) && ((row - 1) > ( param.begin - 1 ))  && fenceMatrix[row - 1, col] == FenceState.eNone ) {
				possibles.Add( FenceDirection.eDown );
			}
			if( ((row + 1) < fenceLength) && ((row + 1) < ( param.end )) && fenceMatrix[row + 1, col] == FenceState.eNone ) {
				possibles.Add( FenceDirection.eUp );
			}
			if( ((col - 1) >= 0) && fenceMatrix[row, col - 1] == FenceState.eNone ) {
				possibles.Add( FenceDirection.eLeft );
			}
			if( ((col + 1) < fenceWidth) && fenceMatrix[row, col + 1] == FenceState.eNone ) {
				possibles.Add( FenceDirection.eRight );
			}
		}

		// The reverse of the previous step is removed so the walk never backtracks. Because
		// initFence starts with eDown, the first step can never be eUp.
		if( prevDir == FenceDirection.eDown ) {
			possibles.Remove( FenceDirection.eUp );
		} else if( prevDir == FenceDirection.eUp ) {
			possibles.Remove( FenceDirection.eDown );
		} else if( prevDir == FenceDirection.eLeft ) {
			possibles.Remove( FenceDirection.eRight );
		} else if( prevDir == FenceDirection.eRight ) {
			possibles.Remove( FenceDirection.eLeft );
		}

		// A random remaining direction is returned as its int value; an empty list gives -1.
		if( possibles.Count > 0 ) {
			return (int)possibles[Random.Range( 0, possibles.Count )];
		}
		return -1;
	}

	/// <summary>
	/// Инициализация матрицы забора
	/// </summary>
	private void initFenceMatrix()
	{
		// Protects edges that must not get a fence. Between two vertically adjacent cells of the
		// same path, rock or wall type, both corners of their shared edge become eCant, and the
		// same for horizontal pairs.
		for( int row = 0; row < length; row++ ) {
			for( int column = 0; column < width; column++ ) {
				if( fields[row, column].GetType().Equals(typeof(PathCell)) || fields[row, column].GetType().Equals(typeof(RockCell)) ||
					fields[row, column].GetType().Equals(typeof(WallCell)) ) {
					Type cellType = fields[row, column].GetType();
					// The shared edge of (row, column) and (row + 1, column) runs between corners
					// (row + 1, column) and (row + 1, column + 1).
					if( row + 1 < length && fields[row + 1, column].GetType().Equals(cellType) ) {
						fenceMatrix[row + 1, column] = FenceState.eCant;
						fenceMatrix[row + 1, column + 1] = FenceState.eCant;
					}
					if( column + 1 < width && fields[row, column + 1].GetType().Equals(cellType) ) {
						fenceMatrix[row, column + 1] = FenceState.eCant;
						fenceMatrix[row + 1, column + 1] = FenceState.eCant;
					}
				}

				// For a bunker, the centre corner and the midpoints of the 2×2 block's four sides
				// become eCant, which covers the bunker's internal edges. The block must lie fully
				// inside the grid for row + 2 and column + 2 to be valid.
				if( fields[row, column].GetType().Equals( typeof(BunkerCellMain) ) ) {
					fenceMatrix[row + 1, column] = FenceState.eCant;
					fenceMatrix[row + 1, column + 1] = FenceState.eCant;
					fenceMatrix[row, column + 1] = FenceState.eCant;
					fenceMatrix[row + 1, column + 2] = FenceState.eCant;
					fenceMatrix[row + 2, column + 1] = FenceState.eCant;
				}
			}
		}
	}

	/// <summary>
	/// Добавление забора в матрицу
	/// </summary>
	/// <param name="row">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <param name="column">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <param name="dir">
	/// A <see cref="FenceDirection"/>
	/// </param>
	private void AddFenceToCell( int row, int column, FenceDirection dir )
	{
		// Converts a corner step into a side of one cell. Steps along the right border (column ==
		// width) use the cell to the left. Steps along the top border (row == length) use the cell
		// below.
		if( dir == FenceDirection.eUp ) {
			if( column < width ) {
				fields[row, column].addFence( Fence.eLeft );
			} else {
				fields[row, column - 1].addFence( Fence.eRight );
			}
		} else if( dir == FenceDirection.eRight ) {
			if( row < length ) {
				fields[row, column].addFence( Fence.eDown );
			} else {
				fields[row - 1, column].addFence( Fence.eUp );
			}
		} else if( dir == FenceDirection.eDown ) {
			if( column < width ) {
				fields[row - 1, column].addFence( Fence.eLeft );
			} else {
				fields[row - 1, column - 1].addFence( Fence.eRight );
			}
		} else if( dir == FenceDirection.eLeft ) {
			if( row < length ) {
				fields[row, column - 1].addFence( Fence.eDown );
			} else {
				fields[row - 1, column - 1].addFence( Fence.eUp );
			}
		}
	}

	/// <summary>
	/// Проверка на наличие забора около клетки
	/// </summary>
	/// <param name="fenceState">
	/// A <see cref="Fence"/>
	/// </param>
	/// <param name="cell">
	/// A <see cref="Cell"/>
	/// </param>
	/// <returns>
	/// A <see cref="System.Boolean"/>
	/// </returns>
	public bool isContainFence( Fence fenceState, Cell cell )
	{
		// A fence between two cells may be stored on either of them, so both the cell's side and
		// the neighbour's opposite side are checked. For example, eUp on (5, 3) is true if (5, 3)
		// has eUp or (6, 3) has eDown.
		if( fenceState == Fence.eUp ) {
			if( cell.containFence( Fence.eUp ) || ((cell.row + 1) < length && fields[cell.row + 1, cell.column].containFence( Fence.eDown )) ) {
				return true;
			}
		} else if( fenceState == Fence.eRight ) {
			if( cell.containFence( Fence.eRight ) || ((cell.column + 1) < width && fields[cell.row, cell.column + 1].containFence( Fence.eLeft )) ) {
				return true;
			}
		} else if( fenceState == Fence.eDown ) {
			if( cell.containFence( Fence.eDown ) || ((cell.row - 1) >= 0 && fields[cell.row - 1, cell.column].containFence( Fence.eUp )) ) {
				return true;
			}
		} else if( fenceState == Fence.eLeft ) {
			if( cell.containFence( Fence.eLeft ) || ((cell.column - 1) >= 0 && fields[cell.row, cell.column - 1].containFence( Fence.eRight )) ) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Инициализация бункера
	/// </summary>
	/// <param name="levelParam">
	/// A <see cref="LevelOptionInfo"/>
	/// </param>
	private void initBunker( LevelOptionInfo levelParam )
	{
		// Rows stop at end − 2 so the bunker's second row still lies within the option range.
		for( int row = levelParam.begin - 1; row < levelParam.end - 1; row++ ) {
			ArrayList checkedCells = new ArrayList();
			// After a fit the column skips ahead one extra, so candidates in one row never
			// overlap. The list is built before any bunker in this row is placed.
			for( int column = 0; column < width - 1; column++ ) {
				if( canPutBunker( row, column ) ) {
					checkedCells.Add( fields[row, column] );
					column++;
				}
			}
			int bunkerCount = 0;
			// At most min(quantity, candidates) rolls are made, and each success removes its
			// candidate so it cannot be used twice.
			if( levelParam.quantity <= checkedCells.Count ) {
				bunkerCount = levelParam.quantity;
			} else {
				bunkerCount = checkedCells.Count;
			}
			for( ; bunkerCount > 0; bunkerCount-- ) {
				if( MathUtil.probability( (int)( levelParam.probability * 100 ) ) ) {
					elementCount--;
					int index = Random.Range( 0, checkedCells.Count );
					BunkerCellMain mainCell = new BunkerCellMain( ( (Cell)checkedCells[index] ).row, ( (Cell)checkedCells[index] ).column );
					checkedCells.RemoveAt( index );
					addCell( mainCell );
					addCell( new BunkerCell( mainCell.row, mainCell.column + 1, mainCell ) );
					addCell( new BunkerCell( mainCell.row + 1, mainCell.column, mainCell ) );
					addCell( new BunkerCell( mainCell.row + 1, mainCell.column + 1, mainCell ) );
					if( elementCount == 0 ) {
						return;
					}
				}
			}
		}
	}

	/// <summary>
	/// All four cells of the 2×2 block must be exactly plain Cell. The caller keeps column + 1
	/// inside the grid; row + 1 must also be inside it.
	/// </summary>
	private bool canPutBunker( int row, int column )
	{
		if( fields[row, column].GetType().Equals( typeof(Cell) ) && fields[row + 1, column].GetType().Equals( typeof(Cell) ) && fields[row + 1, column + 1].GetType().Equals( typeof(Cell) ) && fields[row, column + 1].GetType().Equals( typeof(Cell) ) ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Инициализация кластеров(стены, болото, камни)
	/// </summary>
	/// <param name="levelParam">
	/// A <see cref="LevelOptionInfo"/>
	/// </param>
	private void initCluster( LevelOptionInfo levelParam )
	{
		// A cluster is tried on each row of the option range where a plain cell exists and the
		// probability roll passes.
		int tempColumn = 0;
		int tempRow = 0;
		_maxY = 0;
		for( int row = levelParam.begin - 1; row < levelParam.end; row++ ) {
			if( getFreeCells( row ) > 0 && MathUtil.probability( (int)( levelParam.probability * 100 ) ) ) {
				elementCount--;
				// Seeds come from columns 2 to width − 3, because the end column is excluded. A
				// row with free cells only near the edges is skipped, although elementCount has
				// already been spent.
				Cell cell = getFreeCell( row, 2, width - 2 );
				if( cell == null ) {
					continue;
				}
				tempColumn = cell.column;
				tempRow = row;
				// The cluster's size budget is quantity / 2 to quantity cells.
				_count = Random.Range( levelParam.quantity / 2, levelParam.quantity + 1 );
				if( levelParam.type == LevelOptionInfo.Type.eSwamp ) {
					initClusterCell( tempRow, tempColumn, 0, levelParam );
				}
				if( levelParam.type == LevelOptionInfo.Type.eRock ) {
					initClusterCell( tempRow, tempColumn, 1, levelParam );
				}
				if( levelParam.type == LevelOptionInfo.Type.eWall ) {
					initWallCell( tempRow, tempColumn, null, levelParam );
				}
				// After the loop's increment, the next attempt starts three rows below the deepest
				// row the cluster reached; for example, a cluster reaching row 12 means row 15 is
				// tried next.
				row = _maxY + 2;
				if( elementCount == 0 ) {
					return;
				}
			}
		}
	}

	/// <summary>
	/// Пошаговое заполнение кластера
	/// </summary>
	/// <param name="row">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <param name="column">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <param name="type">
	/// A <see cref="System.Int32"/>
	/// 0 - Сброшена в болото, 1 - Разлетелась на камни, 2 - Кусок стены
	/// </param>
	/// <param name="param">
	/// A <see cref="LevelOptionInfo"/>
	/// </param>
	private void initClusterCell( int row, int column, int type, LevelOptionInfo param )
	{
		// Grows the cluster by random recursion. Each placed cell spends one unit of _count.
		// Growth stops at cells that are not plain Cell, and every level exits as soon as the
		// shared budget is zero.
		if( row > _maxY ) {
			_maxY = row;
		}
		if( canAddCell( fields[row, column] ) ) {
			if( type == 0 ) {
				addCell( new SwampCell( row, column ) );
			}
			if( type == 1 ) {
				addCell( new RockCell( row, column ) );
			}
			if( type == 2 ) {
				addCell( new WallCell( row, column ) );
			}
			_count--;
			ArrayList possibles = new ArrayList();
			// Neighbour limits keep the cluster inside the option's rows and in columns 2 to width
			// − 3, leaving two free columns on each side.
			if( row < (length - 1) && row < param.end ) {
				possibles.Add( fields[row + 1, column] );
			}
			if( row >= 1 && row > param.begin ) {
				possibles.Add( fields[row - 1, column] );
			}
			if( column < width - 3 ) {
				possibles.Add( fields[row, column + 1] );
			}
			if( column >= 3 ) {
				possibles.Add( fields[row, column - 1] );
			}
			while( possibles.Count > 0 && _count > 0 ) {
				int index = Random.Range( 0, possibles.Count );
				initClusterCell( ((Cell)possibles[index]).row, ((Cell)possibles[index]).column, type, param );
				possibles.RemoveAt( index );
			}
		}
	}

	/// <summary>
	/// Пошаговое заполнение кластера стен
	/// </summary>
	/// <param name="row">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <param name="column">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <param name="previousCell">
	/// A <see cref="WallCell"/>
	/// </param>
	/// <param name="param">
	/// A <see cref="LevelOptionInfo"/>
	/// </param>
	/// <returns>
	/// A <see cref="WallCell"/>
	/// </returns>
	private WallCell initWallCell( int row, int column, WallCell previousCell, LevelOptionInfo param )
	{
		// Grows walls the same way as initClusterCell but links them: previous points to the wall
		// that led here. next holds the result of the last recursive call from this cell, which is
		// null when that neighbour was not free.
		if( row > _maxY ) {
			_maxY = row;
		}
		WallCell curentCell = null;
		if( canAddCell( fields[row, column] ) ) {
			curentCell = new WallCell( row, column );
			curentCell.previous = previousCell;
			addCell( curentCell );
			_count--;
			ArrayList possibles = new ArrayList();
			if( row < (length - 1) && row < param.end ) {
				possibles.Add( fields[row + 1, column] );
			}
			if( row >= 1 && row > param.begin ) {
				possibles.Add( fields[row - 1, column] );
			}
			if( column < width - 3 ) {
				possibles.Add( fields[row, column + 1] );
			}
			if( column >= 3 ) {
				possibles.Add( fields[row, column - 1] );
			}
			while( possibles.Count > 0 && _count > 0 ) {
				int index = Random.Range( 0, possibles.Count );
				curentCell.next = initWallCell( ((Cell)possibles[index]).row, ((Cell)possibles[index]).column, curentCell, param );
				possibles.RemoveAt( index );
			}
		}
		return curentCell;
	}

	/// <summary>
	/// Проверка на возможность добавленя клетки
	/// </summary>
	/// <param name="cell">
	/// A <see cref="Cell"/>
	/// </param>
	/// <returns>
	/// A <see cref="System.Boolean"/>
	/// </returns>
	private bool canAddCell( Cell cell )
	{
		// Only exact Cell counts; any subclass, PathCell included, is treated as occupied.
		if( cell.GetType().Equals( typeof(Cell) ) ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Поиск свободной клетки на линии
	/// </summary>
	/// <param name="line">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <returns>
	/// A <see cref="Cell"/>
	/// </returns>
	private Cell getFreeCell( int line )
	{
		// Searches the whole row, columns 0 to width − 1.
		return getFreeCell( line, 0, width );
	}

	/// <summary>
	/// Поиск свободной клетки на линии
	/// </summary>
	/// <param name="line">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <param name="beginColumn">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <param name="endColumn">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <returns>
	/// A <see cref="Cell"/>
	/// </returns>
	private Cell getFreeCell( int line, int beginColumn, int endColumn )
	{
		// endColumn is excluded. Returns a random exact Cell in the range, or null when none
		// exists.
		List<Cell> possibles = new List<Cell>();
		for( int column = beginColumn; column < endColumn; column++ ) {
			if( fields[line, column].GetType().Equals( typeof(Cell) ) ) {
				possibles.Add( fields[line, column] );
			}
		}
		if( possibles.Count > 0 )
			return possibles[Random.Range( 0, possibles.Count )];
		return null;
	}
	
	/// <summary>
	/// Picks a random unflagged, non-poisoned plain or path cell in the row and returns its world
	/// position. (-1000, -1000, -1000) means none was found.
	/// </summary>
	public Vector3 getFreeCellPosition( int line, int minColumn, int maxColumn )
	{		
		// Columns are clamped to 0 to width − 1. Path cells qualify as well as plain ones. The
		// world position is looked up with the cell's GlobalRow so it matches the global layout.
		List<Cell> possibles = new List<Cell>();
		if (minColumn < 0) {
			minColumn = 0;
		}
		if (maxColumn >= width) {
			maxColumn = width;
		}
		for( int column = minColumn; column < maxColumn; column++ ) {
			if( fields[line, column].GetType().Equals( typeof(Cell) ) ||
				fields[line, column].GetType().Equals( typeof(PathCell) ) ) {
				if (!fields[line, column].isPosion && !fields[line, column].isFlag ) 
				{
				possibles.Add( fields[line, column] );
				}
			}
		}
		if( possibles.Count > 0 ) {
			Cell cell = possibles[Random.Range( 0, possibles.Count )];
			return GameFacade.instance.getCellTransform( cell.GlobalRow, cell.column).position;
		}
		return new Vector3( -1000, -1000, -1000 );
	}

	/// <summary>
	/// Подсчёт количества свободных клеток на линии
	/// </summary>
	/// <param name="line">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <returns>
	/// A <see cref="System.Int32"/>
	/// </returns>
	private int getFreeCells( int line )
	{
		// Rows at or past length return 0; the row must not be negative, since the array would
		// reject it.
		if( line < length ) {
			int totalFreeCells = 0;
			for( int column = 0; column < width; column++ ) {
				if( fields[line, column].GetType().Equals( typeof(Cell) ) ) {
					totalFreeCells++;
				}
			}
			return totalFreeCells;
		}
		return 0;
	}

	/// <summary>
	/// Получение количества соседних мин
	/// </summary>
	/// <param name="row">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <param name="column">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <param name="mineType">
	/// A <see cref="Type"/>
	/// </param>
	/// <returns>
	/// A <see cref="System.Int32"/>
	/// </returns>
	private int getAdjacentCellCount( int row, int column, Type mineType )
	{
		// i runs over a 3×3 block: i / 3 gives the row offset and i % 3 the column offset, each
		// minus 1. For example, i = 7 is (row + 1, column), and i = 4 is the cell itself, which is
		// skipped.
		int cellBombCount = 0;
		for( int i = 0; i < 9; i++ ) {
			if( i == 4 || (row - 1 + i / 3) < 0 || (row - 1 + i / 3) >= length || (column - 1 + i % 3) < 0 || (column - 1 + i % 3) >= width ) {
				continue;
			} else {
				// Exact type match, so only cells whose type is exactly mineType count.
				if( fields[row - 1 + i / 3, column - 1 + i % 3].GetType().Equals( mineType ) ) {
					cellBombCount++;
				}
			}
		}
		return cellBombCount;
	}

	/// <summary>
	/// Определение размера камня
	/// </summary>
	private void checkRockSize()
	{
		// Scans rows upward and columns rightward. An unsized rock whose right, upper-right and
		// upper neighbours are unsized rocks becomes eBig for the whole 2×2 block; otherwise it
		// becomes eSmall. In the fixed layout, (3, 2) becomes big over rows 3–4, columns 2–3.
		for( int row = 0; row < length; row++ ) {
			for( int column = 0; column < width; column++ ) {
				if( fields[row, column].GetType().Equals( typeof(RockCell) ) ) {
					RockCell rocCell = fields[row, column] as RockCell;
					if( rocCell.rockSize == RockCell.RockSize.eNotDefined ) {
						int count = 0;
						if( column + 1 < width && fields[row, column + 1].GetType().Equals( typeof(RockCell) ) && ( fields[row, column + 1] as RockCell ).rockSize == RockCell.RockSize.eNotDefined ) {
							count++;
						}
						if( column + 1 < width && row + 1 < length && fields[row + 1, column + 1].GetType().Equals( typeof(RockCell) ) && ( fields[row + 1, column + 1] as RockCell ).rockSize == RockCell.RockSize.eNotDefined ) {
							count++;
						}
						if( row + 1 < length && fields[row + 1, column].GetType().Equals( typeof(RockCell) ) && ( fields[row + 1, column] as RockCell ).rockSize == RockCell.RockSize.eNotDefined ) {
							count++;
						}
						if( count == 3 ) {
							rocCell.rockSize = RockCell.RockSize.eBig;
							RockCell rockCellDown = fields[row + 1, column] as RockCell;
							RockCell rockCellRight = fields[row, column + 1] as RockCell;
							RockCell rockCellRightDown = fields[row + 1, column + 1] as RockCell;
							// The three covered cells are set to eNone, so the scan no longer sees
							// them as unsized: they are neither drawn twice nor marked small.
							rockCellDown.rockSize = RockCell.RockSize.eNone;
							rockCellRight.rockSize = RockCell.RockSize.eNone;
							rockCellRightDown.rockSize = RockCell.RockSize.eNone;
						} else {
							rocCell.rockSize = RockCell.RockSize.eSmall;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Открытие ячейки
	/// </summary>
	/// <param name="cell">
	/// A <see cref="Cell"/>
	/// </param>
	/// <param name="animated">
	/// A <see cref="System.Boolean"/>
	/// </param>
	public void openCell( Cell cell, bool animated )
	{
		// Score is awarded only when the cell was still hidden, so opening a cell twice scores
		// once; the animated score appears at the cell's world position.
		if( cell.isHidden ) {
			if( animated ) {
				GameFacade.instance.player.addScoreAnimated( Player.ScoreType.eOpenCells, GameConstants.ScoreTypeToInt[Player.ScoreType.eOpenCells], cell.CellController.transform.position );
			} else {
				GameFacade.instance.player.addScore( Player.ScoreType.eOpenCells, GameConstants.ScoreTypeToInt[Player.ScoreType.eOpenCells] );
			}
			cell.isHidden = false;
		}
	}

	/// <summary>
	/// Открытие ячеек в радиусе
	/// </summary>
	/// <param name="cell">
	/// A <see cref="Cell"/>
	/// </param>
	/// <param name="radius">
	/// A <see cref="System.Int32"/>
	/// </param>
	public void OpenCellInRadius( Cell cell, int radius )
	{
		// The centre is always revealed. The window is clamped to this field's local rows. Cells
		// exactly of type MineCell stay hidden, but BigMineCells are revealed.
		cell.isHidden = false;
		int startRow = 0;
		int endRow = 0;
		if( cell.row - radius >= 0 ) {
			startRow = cell.row - radius;
		} else {
			startRow = 0;
		}
		if( cell.row + radius < length ) {
			endRow = cell.row + radius;
		} else {
			endRow = length - 1;
		}
		int startColumn = 0;
		int endColumn = 0;
		if( cell.column - radius >= 0 ) {
			startColumn = cell.column - radius;
		} else {
			startColumn = 0;
		}
		if( cell.column + radius < width ) {
			endColumn = cell.column + radius;
		} else {
			endColumn = width - 1;
		}
		for( int row = startRow; row <= endRow; row++ ) {
			for( int column = startColumn; column <= endColumn; column++ ) {
				if( !fields[row, column].GetType().Equals( typeof(MineCell) ) ) {
					fields[row, column].isHidden = false;
				}
			}
		}
	}

	/// <summary>
	/// Открытие соседних клеток игрока
	/// </summary>
	public bool OpenCellNearPlayer(Cell currentCell)
	{
		// Works like a chord: if the 3×3 block has no question mark and its flag count equals this
		// cell's BombCount, every neighbour is resolved. For example, BombCount 2 with two flags
		// proceeds, while one flag returns false with nothing opened.
		int radius = 1;
		int bombCount = currentCell.BombCount;

        currentCell.isHidden = false;
		
        int startRow = 0;
        int endRow = 0;
        // Global rows are used so the 3×3 block can cross into neighbouring fields through
        // GetGlobalCell.
        startRow = currentCell.GlobalRow - radius;
        endRow = currentCell.GlobalRow + radius;

		int startColumn = 0;
		int endColumn = 0;
		startColumn = currentCell.column - radius;
		endColumn = currentCell.column + radius;
		int flagCount = 0;
		for( int row = startRow; row <= endRow; row++ ) {
			for( int column = startColumn; column <= endColumn; column++ ) {
                Cell otherCell = GetGlobalCell(row, column);
                if (otherCell == null)
                    continue;
                
                // Если в окрестности есть неизвестная ячейка - дальше звучит другая логия для разминирования.
				if( otherCell.isQuestion) 
				{
				    return false;
				}
				if( otherCell.isFlag ) {
					flagCount++;
				}
			}
		}
		if( bombCount != flagCount ) 
		{
		    return false;
		}
		for( int row = startRow; row <= endRow; row++ ) {
			for( int column = startColumn; column <= endColumn; column++ ) { // для ячеек 3х3
                Cell neighbourCell = GetGlobalCell(row, column);
                if (neighbourCell == null)
					continue;

				if( CheckCell( neighbourCell ) ) 
				{
					continue;
				}

				// A flag on a cell that is neither MineCell nor BigMineCell is wrong: the flag
				// object is removed and the cell is opened with score.
				if( neighbourCell.isFlag && !(neighbourCell is MineCell) && !(neighbourCell.isFlag && neighbourCell is BigMineCell )) 
				{
					CellsBuilder.instance.deleteElement( neighbourCell.CellController.transform, "Flag" );
					neighbourCell.isFlag = false;
					openCell( neighbourCell, true );
				}

				// Correctly flagged mines are defused once; IsDemine stops the sound and score
				// from repeating on later sweeps.
				if( (neighbourCell.isFlag && neighbourCell is MineCell) || (neighbourCell.isFlag && neighbourCell is BigMineCell )) {
					if (!neighbourCell.IsDemine) {
					    SoundController.instance.playSound( "DeminedMine", false );
						GameFacade.instance.player.addScoreAnimated( Player.ScoreType.eCorrectFlag, GameConstants.ScoreTypeToInt[Player.ScoreType.eCorrectFlag], neighbourCell.CellController.transform.position );
						neighbourCell.IsDemine = true;
					}
				} else if( neighbourCell is MineCell ) {
					MineCell mineCell = neighbourCell as MineCell;
					mineCell.ExplodeMine( GameFacade.instance.playerController, mineCell.CellController.gameObject ); 
				} else if( neighbourCell is BigMineCell ) {
					BigMineCell bigMineCell = neighbourCell as BigMineCell;
					bigMineCell.ExplodeMine( GameFacade.instance.playerController, bigMineCell.CellController.gameObject );
				} else {
					openCell( neighbourCell, true );
				}
			}
		}
	    // On success the player controller moves to this cell's local row and column.
	    GameFacade.instance.playerController.changeCellPosition(currentCell.row, currentCell.column);
		return true;
	}

	/// <summary>
	/// Проверка расстановки флагов для запуска работы радара
	/// </summary>
	/// <returns>
	/// A <see cref="System.Boolean"/>
	/// </returns>
	/// <param name="currentCell">
	/// A <see cref="Cell"/>
	/// </param>
	public bool CheckRadarEnabling( Cell currentCell )
	{
		// Same flag-count test as OpenCellNearPlayer but it opens nothing. Here only a flagged
		// cell that is also a question mark aborts, while an unflagged question mark does not.
		int radius = 1;
		int bombCount = currentCell.BombCount;
		int startRow = 0;
		int endRow = 0;
		startRow = currentCell.GlobalRow - radius;
		endRow = currentCell.GlobalRow + radius;
		int startColumn = 0;
		int endColumn = 0;
		startColumn = currentCell.column - radius;
		endColumn = currentCell.column + radius;

		int flagCount = 0;
		for( int row = startRow; row <= endRow; row++ ) {
			for( int column = startColumn; column <= endColumn; column++ ) {
				Cell neighbourCell = GetGlobalCell(row, column);
				if (neighbourCell == null)
					continue;
				if( neighbourCell.isFlag ) {
					if( neighbourCell.isQuestion ) {
						return false;
					}
					flagCount++;
				}
			}
		}
		if( bombCount != flagCount ) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Swamp, rock, wall and poisoned cells are left untouched by the sweep in OpenCellNearPlayer.
	/// </summary>
	private bool CheckCell(Cell cell)
	{
		if( cell is SwampCell ) {
			return true;
		} 
		if( cell is RockCell ) {
			return true;
		} 
		if( cell is WallCell ) {
			return true;
		} 
		if( cell.isPosion ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Обработка соседних клеток
	/// </summary>
	/// <param name="cell">
	/// A <see cref="Cell"/>
	/// </param>
	/// <param name="type">
	/// A <see cref="System.Int32"/>
	/// </param>
	public void doSomethingWithNearCell( Cell cell, int type )
	{
		// Applies an action to the 3×3 block around the cell, centre included, clamped to this
		// field. Codes: 0 BombCount −1, 1 bonusMarkerCount +1, 2 bonusMarkerCount −1, 3 BombCount
		// +1, 4 bigMineCount +1, 5 bigMineCount −1, 6 tutorial hints, 7 green marking.
		int startRow = cell.row - 1;
		if( startRow < 0 ) {
			startRow = 0;
		}
		int endRow = cell.row + 1;
		if( endRow >= length ) {
			endRow = length - 1;
		}
		int startColumn = cell.column - 1;
		if( startColumn < 0 ) {
			startColumn = 0;
		}
		int endColumn = cell.column + 1;
		if( endColumn >= width ) {
			endColumn = width - 1;
		}
		// Because of clamping, a mine at (0, 0) touches only four cells: rows 0–1 and columns 0–1.
		for( int row = startRow; row <= endRow; row++ ) {
			for( int column = startColumn; column <= endColumn; column++ ) {
				if( type == 0 ) {
					fields[row, column].BombCount -= 1;
				} else if( type == 1 ) {
					fields[row, column].bonusMarkerCount += 1;
				} else if( type == 2 ) {
					fields[row, column].bonusMarkerCount -= 1;
				} else if( type == 3 ) {
					fields[row, column].BombCount += 1;
				} else if( type == 4 ) {
					fields[row, column].bigMineCount += 1;
				} else if( type == 5 ) {
					fields[row, column].bigMineCount -= 1;
				} else if( type == 6 ) {
					// Rocks, bunkers and walls nearby are revealed. A hint popup is shown for each
					// obstacle type found and for any cell carrying a fence.
					if( fields[row, column] is RockCell || fields[row, column] is BunkerCell || fields[row, column] is BunkerCellMain || fields[row, column] is WallCell ) {
						fields[row, column].isHidden = false;
						TutorialPopup.instance.showPopup( TutorialType.eRockPalm );
					}
					if( fields[row, column] is SwampCell ) {
						TutorialPopup.instance.showPopup( TutorialType.eSwamp );
					}
					if( fields[row, column] is WallCell ) {
						TutorialPopup.instance.showPopup( TutorialType.eWall );
					}
					if( fields[row, column].getFence.Count > 0 ) {
						TutorialPopup.instance.showPopup( TutorialType.eFence );
					}
				} else if( type == 7 ) {
					// Only hidden plain, bonus, finish or path cells are marked green; mines and
					// obstacles never are.
					Cell neighbourCell = getCell( column, row );
					if( neighbourCell.isHidden ) {
						if( neighbourCell.GetType().Equals( typeof(Cell) ) || neighbourCell is BonusCell || neighbourCell is FinishCell || neighbourCell is PathCell ) {
							neighbourCell.isGreen = true;
						}
					}
				}
			}
		}
	}

    /// <summary>
    /// DEBUG. Открытие соседних клеток
    /// </summary>
    /// <param name="cell"></param>
	public void openNearCell( Cell cell )
	{
		// Same green marking as type 7 of doSomethingWithNearCell, but with global rows, so it
		// also reaches cells in neighbouring fields and skips nulls.
		for( int row = cell.GlobalRow - 1; row <= cell.GlobalRow + 1; row++ ) {
			for( int column = cell.column - 1; column <= cell.column + 1; column++ ) {
				Cell neighboursCell = GetGlobalCell(row, column);
				if (neighboursCell != null && neighboursCell.isHidden)
				{
					if (neighboursCell.GetType().Equals(typeof(Cell)) || neighboursCell is BonusCell || neighboursCell is FinishCell || neighboursCell is PathCell) {
						neighboursCell.isGreen = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// Создание и удаление ядовитого облака
	/// </summary>
	public void createPoisonCloud( int row, int column, bool isDelete )
	{
		// The cloud covers a 4×4 block starting at (row, column) and extending toward higher rows
		// and columns, minus its four corners, so up to 12 cells. For example, (5, 2) covers rows
		// 5–8 and columns 2–5 except (5, 2), (5, 5), (8, 2) and (8, 5).
		if( OnPoisonCloudCreated != null && !isDelete ) {
			OnPoisonCloudCreated();
		}
		int endRow = 0;
		int endColumn = 0;
		// The block is clipped at the far edges; clipped corners simply fall outside the loop.
		// isDelete clears the same cells, so both calls must use the same origin.
		if( row + 3 < length ) {
			endRow = row + 3;
		} else {
			endRow = length - 1;
		}
		if( column + 3 < width ) {
			endColumn = column + 3;
		} else {
			endColumn = width - 1;
		}
		for( int tempRow = row; tempRow <= endRow; tempRow++ ) {
			for( int tempColumn = column; tempColumn <= endColumn; tempColumn++ ) {
				if( tempRow == row && tempColumn == column ) {
				} else if( tempRow == row && tempColumn == column + 3 ) {
				} else if( tempRow == row + 3 && tempColumn == column ) {
				} else if( tempRow == row + 3 && tempColumn == column + 3 ) {
				} else {
					if( isDelete ) {
						fields[tempRow, tempColumn].isPosion = false;
					} else {
						fields[tempRow, tempColumn].isPosion = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// Проверка доступности клетки для хождения
	/// </summary>
	/// <param name="row">
	/// A <see cref="System.Int32"/>
	/// Индекс строки ячейки относительно целого поля
	/// </param>
	/// <param name="col">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <returns>
	/// A <see cref="System.Boolean"/>
	/// </returns>
	public bool isFree( int row, int col )
	{
		// The row is relative to the whole field chain, so getCell may return a cell from a
		// neighbouring field in Random or Survival.
		if( isInRange( row, col ) ) {
            Cell cell = getCell(col, row);
			return IsFree(cell);
		}
		return false;
	}

    /// <summary>
    /// Only exact Cell, PathCell or BonusCell that is still hidden and unflagged counts as free;
    /// opened cells do not.
    /// </summary>
    private bool IsFree(Cell cell)
    {
        if (cell == null)
            return false;
        
        if (cell.GetType().Equals(typeof(Cell)) || cell.GetType().Equals(typeof(PathCell)) ||
            cell.GetType().Equals(typeof(BonusCell)) )
        {
            if (cell.isHidden && !cell.isFlag)
            {
                return true;
            }
        }
        return false;
    }

	/// <summary>
	/// Проверка доступности клетками отмеченными как финишные для хождения
	/// </summary>
	/// <param name="row">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <param name="col">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <returns>
	/// A <see cref="System.Boolean"/>
	/// </returns>
	public bool isFreeFinish( int row, int col )
	{
		// Only this field's FinishCells count; rows in neighbouring fields are never checked here.
		if( row < length && row >= 0 && col < width && col >= 0 && fields[row, col].GetType().Equals( typeof(FinishCell) ) ) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Отображение найденного бонуса
	/// </summary>
	/// <param name="cell">
	/// A <see cref="Cell"/>
	/// </param>
	/// <param name="delete">
	/// A <see cref="System.Boolean"/>
	/// </param>
	public void createBonusIcons( Cell cell, bool delete )
	{
		// Creating covers a 7×7 square around the cell and deleting covers 9×9. Columns are
		// clamped, but rows are not, so getCell either returns null past the edge or reaches a
		// neighbouring field.
		int radius = 0;
		if( delete ) {
			radius = 4;
		} else {
			radius = 3;
		}
		int startRow = cell.row - radius;
		int startColumn = cell.column - radius;
		int endRow = cell.row + radius;
		int endColumn = cell.column + radius;
		if( startColumn < 0 ) {
			startColumn = 0;
		}
		if( endColumn >= width ) {
			endColumn = width - 1;
		}
		Player player = GameFacade.instance.player;
		for( int row = startRow; row <= endRow; row++ ) {
			for( int column = startColumn; column <= endColumn; column++ ) {
				Cell tempCell = getCell( column, row );
				if (tempCell == null)
					continue;
				int tempRow = tempCell.GlobalRow;
				if( delete ) {
					if (tempCell is BunkerCell) {
						BunkerCell bunkerCell = (BunkerCell) tempCell;
						// Bunker icons hang on the main cell, so deleting from any of the four
						// bunker cells removes the icon at the main cell's position.
						UiBuilder.instance.deleteBonusIcon(GameFacade.instance.getCellTransform(bunkerCell.mainCell.GlobalRow, bunkerCell.mainCell.column));
					} else {
						UiBuilder.instance.deleteBonusIcon( GameFacade.instance.getCellTransform( tempRow, column ) );
					}
				} else if( !( tempRow == cell.GlobalRow && column == cell.column ) ) {
					// Flagged cells and the centre cell get no icon. In each icon call the bool is
					// true when the player does not hold the matching bonus.
					if( !tempCell.isFlag ) {
						if( tempCell is WallCell ) {
							if( player.containBonus( typeof(GrenadeBonus) ) ) {
								UiBuilder.instance.createBonuseIcon( new GrenadeBonus(), GameFacade.instance.getCellTransform( tempRow, column ), false, 1.5f, tempCell );
							} else {
								UiBuilder.instance.createBonuseIcon( new GrenadeBonus(), GameFacade.instance.getCellTransform( tempRow, column ), true, 1.5f, tempCell );
							}
						}
						// Every cell of an undestroyed bunker in range triggers this, so one
						// bunker may request its icon up to four times.
						if( tempCell is BunkerCellMain && !(tempCell as BunkerCellMain).isDestroyed || tempCell is BunkerCell && !(tempCell as BunkerCell).mainCell.isDestroyed ) {
							initBunkerGrenadeBonus( row, column );
						}
						// Mask, boot, key and chainsaw icons are offered only on the eight cells
						// touching the centre, compared by global row.
						if( tempRow <= cell.GlobalRow + 1 && tempRow >= cell.GlobalRow - 1 && column <= cell.column + 1 && column >= cell.column - 1 ) {
							// The mask icon appears on poisoned cells that are not gates, rocks,
							// walls or swamps, and only while player.mask is not set.
							if( tempCell.isPosion && !( tempCell is GateCell ) && !(tempCell is RockCell) && !(tempCell is WallCell) && 
								!(tempCell is SwampCell) && !player.mask ) {
								if( player.containBonus( typeof(MaskBonus) ) ) {
									UiBuilder.instance.createBonuseIcon( new MaskBonus(), GameFacade.instance.getCellTransform( tempRow, column ), false, 0.5f, tempCell );
								} else {
									UiBuilder.instance.createBonuseIcon( new MaskBonus(), GameFacade.instance.getCellTransform( tempRow, column ), true, 0.5f, tempCell );
								}
							}
							if( tempCell is SwampCell && !player.boots ) {
								if( player.containBonus( typeof(SwampBootBonus) ) ) {
									UiBuilder.instance.createBonuseIcon( new SwampBootBonus(), GameFacade.instance.getCellTransform( tempRow, column ), false, 0.5f, tempCell );
								} else {
									UiBuilder.instance.createBonuseIcon( new SwampBootBonus(), GameFacade.instance.getCellTransform( tempRow, column ), true, 0.5f, tempCell );
								}
							} else if( tempCell is GateCell ) {
								if( player.containBonus( typeof(KeyBonus) ) ) {
									UiBuilder.instance.createBonuseIcon( new KeyBonus(), GameFacade.instance.getCellTransform( tempRow, column ), false, 2.0f, tempCell );
								} else {
									UiBuilder.instance.createBonuseIcon( new KeyBonus(), GameFacade.instance.getCellTransform( tempRow, column ), true, 2.0f, tempCell );
								}
							} else if( tempCell is RockCell ) {
								RockCell tempRockCell = tempCell as RockCell;
								if( tempRockCell.rockSize != RockCell.RockSize.ePalm ) {
									// Only palm rocks take the chainsaw icon; other rocks are
									// skipped.
									continue;
								}
								if( player.containBonus( typeof(ChainsawBonus) ) ) {
									UiBuilder.instance.createBonuseIcon( new ChainsawBonus(), GameFacade.instance.getCellTransform( tempRow, column ), false, 0.75f, tempCell );
								} else {
									UiBuilder.instance.createBonuseIcon( new ChainsawBonus(), GameFacade.instance.getCellTransform( tempRow, column ), true, 0.75f, tempCell );
								}
							}
						}
					}
				}
			}
		}
		// Fence icons are added only when creating, for the centre cell's own four sides.
		if( !delete ) {
			createFenceIcon( cell );
		}
	}

	/// <summary>
	/// Отображение забора для бонуса
	/// </summary>
	/// <param name="cell">
	/// A <see cref="Cell"/>
	/// </param>
	private void createFenceIcon( Cell cell )
	{
		// Each side gets at most one icon. A fence stored on the cell itself wins over the
		// neighbour's matching side, and the icon is put on whichever cell stores it.
		if( cell.containFence( Fence.eUp ) ) {
			fenceIcon( cell, Fence.eUp );
		} else if( cell.row + 1 < length && fields[cell.row + 1, cell.column].containFence( Fence.eDown ) ) {
			fenceIcon( fields[cell.row + 1, cell.column], Fence.eDown );
		}
		if( cell.containFence( Fence.eDown ) ) {
			fenceIcon( cell, Fence.eDown );
		} else if( cell.row - 1 >= 0 && fields[cell.row - 1, cell.column].containFence( Fence.eUp ) ) {
			fenceIcon( fields[cell.row - 1, cell.column], Fence.eUp );
		}
		if( cell.containFence( Fence.eRight ) ) {
			fenceIcon( cell, Fence.eRight );
		} else if( cell.column + 1 < width && fields[cell.row, cell.column + 1].containFence( Fence.eLeft ) ) {
			fenceIcon( fields[cell.row, cell.column + 1], Fence.eLeft );
		}
		if( cell.containFence( Fence.eLeft ) ) {
			fenceIcon( cell, Fence.eLeft );
		} else if( cell.column - 1 >= 0 && fields[cell.row, cell.column - 1].containFence( Fence.eRight ) ) {
			fenceIcon( fields[cell.row, cell.column - 1], Fence.eRight );
		}
	}

	/// <summary>
	/// Отображение бонуса "Граната" для бункера
	/// </summary>
	/// <param name="row">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <param name="column">
	/// A <see cref="System.Int32"/>
	/// </param>
	private void initBunkerGrenadeBonus( int row, int column )
	{
		// Any bunker cell is resolved to its main cell so the grenade icon is placed on the
		// bunker's anchor position.
		Cell bunkerCell = getCell( column, row );
		if( bunkerCell is BunkerCell ) {
			bunkerCell = ( (BunkerCell)bunkerCell ).mainCell;
		}
		if( GameFacade.instance.player.containBonus( typeof(GrenadeBonus) ) ) {
			UiBuilder.instance.createBunkerBonusIcon( new GrenadeBonus(), GameFacade.instance.getCellTransform( bunkerCell.GlobalRow, bunkerCell.column ), false, 1.5f, bunkerCell );
		} else {
			UiBuilder.instance.createBunkerBonusIcon( new GrenadeBonus(), GameFacade.instance.getCellTransform( bunkerCell.GlobalRow, bunkerCell.column ), true, 1.5f, bunkerCell );
		}
	}

	/// <summary>
	/// The icon is offset half the cell's rendered width toward the fenced side: eUp goes to −y,
	/// eDown to +y, and left and right to ∓x. Each is raised to z 0.8.
	/// </summary>
	private void fenceIcon( Cell cell, Fence fence )
	{
		Player player = GameFacade.instance.player;
		Transform cellTransform = GameFacade.instance.getCellTransform( cell.GlobalRow, cell.column );
		Vector3 pos = Vector3.zero;
		float border = cellTransform.renderer.bounds.size.x / 2.0f;
		switch( fence ) {
			case Fence.eUp:
				pos = new Vector3( 0, -border, 0.8f );
				break;
			case Fence.eDown:
				pos = new Vector3( 0, border, 0.8f );
				break;
			case Fence.eRight:
				pos = new Vector3( border, 0, 0.8f );
				break;
			case Fence.eLeft:
				pos = new Vector3( -border, 0, 0.8f );
				break;
		}
		if( player.containBonus( typeof(NipperBonus) ) ) {
			UiBuilder.instance.createFenceBonuseIcon( new NipperBonus(), cellTransform, false, pos, cell, fence );
		} else {
			UiBuilder.instance.createFenceBonuseIcon( new NipperBonus(), cellTransform, true, pos, cell, fence );
		}
	}

	/// <summary>
	/// Проверка правильности расставки флагов
	/// </summary>
	public void checkFlagScore()
	{
		// Each flag on a MineCell or BigMineCell adds achievement progress. Each flag elsewhere
		// adds the incorrect-flag score. flags is a byte, so more than 255 correct flags wrap
		// around.
		byte flags = 0;
		string correct = string.Empty;
		for( int row = 0; row < length; row++ ) {
			for( int column = 0; column < width; column++ ) {
				if( fields[row, column].isFlag ) {
					if( fields[row, column] is MineCell || fields[row, column] is BigMineCell ) {
						correct = "CORRECT";
						flags++;
						PlayerInfo.instance.addAchievProgress( AchievementType.eSkilled, 1 );
					} else {
						correct = "INCORRECT";
						GameFacade.instance.player.addScore( Player.ScoreType.eIncorrectFlag, GameConstants.ScoreTypeToInt[Player.ScoreType.eIncorrectFlag] );
					}
				}
			}
		}
		// correct holds the verdict of the last flag met in the scan, so this loop runs only when
		// that final flag was on a mine.
		if( correct.Equals( "CORRECT" ) ) {
			for( ; flags > 0; flags-- ) {
                GameFacade.instance.player.decreaseScore(Player.ScoreType.eCorrectFlag, 0);
			}
		}
		Debug.Log( "ADD_" + correct + "SCORE :" + flags + " Times" );
	}

	/// <summary>
	/// Подсчёт очков за время
	/// </summary>
	/// <param name="time">
	/// A <see cref="System.Single"/>
	/// </param>
	public void calculateTimeScore( float time )
	{
		// Time under etalonTime earns score. The int cast applies before multiplying; for example,
		// 120 − 100.7 = 19.3 gives 19 times the time multiplier. setScore replaces any earlier
		// time score rather than adding to it.
		float score = this.etalonTime - time;
		if( score > 0 ) {
			PlayerInfo.instance.addAchievProgress( AchievementType.eQuickSmall, 1 );
			GameFacade.instance.player.setScore( Player.ScoreType.eTime, (int)score * GameConstants.ScoreTypeToInt[Player.ScoreType.eTime] );
		}
	}

    /// <summary>
	/// Вычисление количества звёзд
	/// </summary>
    /// <returns></returns>
	public int calculateStars()
	{
		// The damage score divided by 10 truncates toward zero; for example, −25 gives −2 and so 1
		// star. Negative totals return 0.
		int stars = 3 + GameFacade.instance.player.getScore( Player.ScoreType.eDamage ) / 10;
		if( stars >= 0 ) {
			return stars;
		}
		return 0;
	}

	/// <summary>
	/// Подсветка ячеек в радиусе игрока для маскировки
	/// </summary>
	/// <param name="radius">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <param name="point">
	/// A <see cref="Cell"/>
	/// </param>
	/// <param name="enable">
	/// A <see cref="System.Boolean"/>
	/// </param>
	public void setBacklight( int radius, Cell point, bool enable )
	{
		// Works in this field's local rows through getCell, so in Random or Survival the square
		// can reach neighbouring fields. Only hidden, flaggable, not yet defused cells change
		// their backlight.
		for( int row = point.row - radius; row <= point.row + radius; row++ ) {
			for( int column = point.column - radius; column <= point.column + radius; column++ ) {
				if( isInRange( row, column ) ) {
					Cell tempCell = getCell( column, row );
					if( tempCell.isHidden && canFlag( tempCell ) && !tempCell.IsDemine ) {
						tempCell.isBacklight = enable;
					}
				}
			}
		}
	}

	/// <summary>
	/// Exact type checks: only plain, path, mine, big mine and bonus cells can take a flag; every
	/// other subclass is refused.
	/// </summary>
	public bool canFlag( Cell cell )
	{
		if( cell.GetType().Equals( typeof(PathCell) ) || cell.GetType().Equals( typeof(Cell) ) || cell.GetType().Equals( typeof(MineCell) ) ||
			cell.GetType().Equals( typeof(BonusCell) ) || cell.GetType().Equals( typeof(BigMineCell) ) ) {
			return true;
		}
		return false;
	}
}

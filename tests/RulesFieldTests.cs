/*
 * Checks the fields GameFactory builds: after LoadGame the live field is read through GameFacade
 * and its cells are flattened for queries. Path tests mark cells green to decide what ShortestPath
 * may enter, then inspect the returned queue of steps. Layout tests reload the same level several
 * times, so each rule must hold on every generated field. The mine-count test compares every cell
 * of GlobalMatrix with its neighbours.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using Xunit;

/// <summary>
/// The field's generation for a campaign level, as GameFactory builds it in the Game2 scene, and
/// ShortestPath over it.
/// </summary>
public class RulesFieldTests : InProcess {
	/// <summary>
	/// Read anew on each use, so after every LoadGame it returns the newly built field.
	/// </summary>
	static Field Field => GameFacade.instance.field;

	static Cell[] Cells(Field field) {
		return field.fields.Cast<Cell>().ToArray();
	}

	static Type BonusOf(Cell cell) {
		// If BonusCell has no such private field, GetField returns null and GetValue throws
		// NullReferenceException.
		return (Type)typeof(BonusCell).GetField("_bonus", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cell);
	}

	[Fact]
	public void PathLeadsFromTheFirstRowToTheFinishAndShortestPathWalksIt() {
		// Level 23: swamps and walls.
		for (int run = 0; run < 3; run++) {
			LoadGame(22);
			Field field = Field;
			Cell start = Cells(field).Single(c => c.row == 0 && c is PathCell);
			FinishCell finish = Cells(field).OfType<FinishCell>().Single(c => c.isMiddle);
			// Only the path is open to walk (green); the finish row is open from the start.
			foreach (Cell cell in Cells(field)) {
				cell.isGreen = cell is PathCell;
			}
			// The queue holds the steps after start up to and including the target, or is null
			// when no route exists.
			Queue path = ShortestPath.FindShortestPath(start, finish);
			Assert.NotNull(path);
			Cell[] steps = path.Cast<Cell>().ToArray();
			Assert.All(steps, c => Assert.True(c is PathCell || c is FinishCell));
			Assert.Same(finish, steps.Last());
		}
	}

	[Theory]
	[InlineData(GameMode.eCampaign)]
	[InlineData(GameMode.eRandom)]   // three pieces: the counts reach across their seams
	public void MineCountsTellTheMinesAroundAndNoAreaHoldsMoreThanTheMarkerValue(GameMode mode) {
		PlayerInfo.instance.gameMode = mode;
		LoadGame(24);
		Cell[,] cells = GameFacade.instance.gameFactory.GlobalMatrix;
		int mines = 0;
		foreach (Cell cell in cells) {
			int expected = 0;
			// The 3×3 scan includes the cell itself, so a mine counts itself, and GlobalRow lets
			// the scan cross piece seams.
			for (int row = cell.GlobalRow - 1; row <= cell.GlobalRow + 1; row++) {
				for (int column = cell.column - 1; column <= cell.column + 1; column++) {
					if (row >= 0 && row < cells.GetLength(0) && column >= 0 && column < cells.GetLength(1)) {
						Cell near = cells[row, column];
						// The exact type comparison counts only MineCell and BigMineCell
						// themselves, while the tally below uses is and would also take
						// subclasses.
						expected += near.GetType() == typeof(MineCell) || near.GetType() == typeof(BigMineCell) ? 1 : 0;
					}
				}
			}
			mines += cell is MineCell || cell is BigMineCell ? 1 : 0;
			Assert.Equal(expected, cell.BombCount);
			Assert.True(cell.BombCount <= LevelsInfo.instance.getLevelInfo(24).markerValue);
		}
		Assert.True(mines > 0);
	}

	[Fact]
	public void FencesNeverCutThePathNorRunAlongTheBorder() {
		int fences = 0;
		for (int run = 0; run < 4; run++) {
			LoadGame(23);
			Field field = Field;
			foreach (Cell cell in Cells(field)) {
				fences += cell.getFence.Count;
				// The row bound is tested before the index, so the lookup never leaves the array.
				if (cell is PathCell && cell.row + 1 < field.length && field.fields[cell.row + 1, cell.column] is PathCell) {
					Assert.False(field.isContainFence(Fence.eUp, cell));
				}
				if (cell is PathCell && cell.column + 1 < field.width && field.fields[cell.row, cell.column + 1] is PathCell) {
					Assert.False(field.isContainFence(Fence.eRight, cell));
				}
				Assert.False(cell.column == 0 && cell.containFence(Fence.eLeft) || cell.column == field.width - 1 && cell.containFence(Fence.eRight));
				// Row 0 takes no eDown fence and the last row no eUp, so eUp faces higher row
				// numbers.
				Assert.False(cell.row == 0 && cell.containFence(Fence.eDown) || cell.row == field.length - 1 && cell.containFence(Fence.eUp));
			}
		}
		Assert.True(fences > 0);
	}

	[Fact]
	public void ClustersStayInTheirRowsAndInnerColumnsWithinTheirSizeAndLimit() {
		LevelInfo info = LevelsInfo.instance.getLevelInfo(22);
		LevelOptionInfo swamp = info.options.Single(o => o.type == LevelOptionInfo.Type.eSwamp);
		LevelOptionInfo wall = info.options.Single(o => o.type == LevelOptionInfo.Type.eWall);
		for (int run = 0; run < 4; run++) {
			LoadGame(22);
			Field field = Field;
			Cell[] swamps = Cells(field).OfType<SwampCell>().ToArray();
			WallCell[] walls = Cells(field).OfType<WallCell>().ToArray();
			// Quantity 4 and limit 2 would allow at most 8 cells.
			Assert.True(swamps.Length <= swamp.quantity * swamp.limit);
			Assert.True(walls.Length <= wall.quantity * wall.limit);
			// Clusters keep off the two outer columns on each side: on a width-9 field only
			// columns 2 to 6 qualify.
			Assert.All(swamps.Concat(walls), c => Assert.InRange(c.column, 2, field.width - 3));
			Assert.All(swamps, c => Assert.InRange(c.row, swamp.begin - 1, swamp.end));
			// Walls form a doubly linked chain whose neighbours lie one orthogonal step apart.
			Assert.All(walls.Where(w => w.next != null), w => {
				Assert.Same(w, w.next.previous);
				Assert.Equal(1, Math.Abs(w.next.row - w.row) + Math.Abs(w.next.column - w.column));
			});
		}
	}

	[Fact]
	public void EveryRockOfAClusterIsSizedSmallOrBigOrCoveredByABigOne() {
		LoadGame(3);
		RockCell[] rocks = Cells(Field).OfType<RockCell>().ToArray();
		Assert.NotEmpty(rocks);
		Assert.All(rocks, r => Assert.Contains(r.rockSize, new[] { RockCell.RockSize.eSmall, RockCell.RockSize.eBig, RockCell.RockSize.eNone }));
		// Two big rocks require exactly 6 eNone rocks.
		Assert.Equal(3 * rocks.Count(r => r.rockSize == RockCell.RockSize.eBig), rocks.Count(r => r.rockSize == RockCell.RockSize.eNone));
	}

	[Fact]
	public void WallGateOpensOnThePathAndItsKeyLiesJustAbove() {
		LoadGame(11);
		Field field = Field;
		GateCell gate = Cells(field).OfType<GateCell>().Single();
		Assert.Equal(GateType.eGate, gate.gateType);
		for (int column = 0; column < field.width; column++) {
			Cell cell = field.fields[gate.row, column];
			Assert.True(cell == gate || cell is RockCell rock && rock.rockSize == RockCell.RockSize.eWall);
		}
		Assert.IsType<PathCell>(field.fields[gate.row - 1, gate.column]);
		Assert.IsType<PathCell>(field.fields[gate.row + 1, gate.column]);
		Cell key = Cells(field).Single(c => c is BonusCell && BonusOf(c) == typeof(KeyBonus));
		// A gate on row 20 puts the key on rows 16 to 18.
		Assert.InRange(key.row, gate.row - 4, gate.row - 2);
	}

	[Fact]
	public void BonusGateRingsTheMegaBonusWithFacingGatesAndHasAKeyAbove() {
		LoadGame(12);
		Field field = Field;
		MegaBonusCell mega = Cells(field).OfType<MegaBonusCell>().Single();
		GateType[] expected = { GateType.eBot, GateType.eLeft, GateType.eRight, GateType.eTop };
		// sides[i] is the offset whose neighbour must carry expected[i]: one row lower an eBot
		// gate, one column left eLeft, and so on.
		int[][] sides = { new[] { -1, 0 }, new[] { 0, -1 }, new[] { 0, 1 }, new[] { 1, 0 } };
		for (int i = 0; i < 4; i++) {
			// A side off the field becomes null and passes, so a mega bonus on an edge is allowed.
			Cell side = field.isInRange(mega.row + sides[i][0], mega.column + sides[i][1]) ? field.fields[mega.row + sides[i][0], mega.column + sides[i][1]] : null;
			Assert.True(side == null || side is GateCell gate && gate.gateType == expected[i]);
		}
		Cell key = Cells(field).Single(c => c is BonusCell && BonusOf(c) == typeof(KeyBonus));
		Assert.InRange(key.row, mega.row - 4, mega.row - 2);
	}

	/// <summary>
	/// A route along row 6 of level 0 from column 1 to 7, over the cells open to walk (green).
	/// </summary>
	static Queue RouteAlongRow6(Func<Cell, bool> open) {
		LoadGame(0);
		Field field = Field;
		foreach (Cell cell in Cells(field)) {
			cell.isGreen = open(cell);
		}
		return ShortestPath.FindShortestPath(field.fields[6, 1], field.fields[6, 7]);
	}

	[Theory]
	[InlineData(5)]
	[InlineData(7)]   // past both cells' row: the band widens on that side too
	public void ShortestPathGoesAroundABlockedCellThroughTheWidenedBand(int detourRow) {
		// The expected route steps diagonally into the detour and back out, six steps with the
		// start left out.
		Cell[] steps = RouteAlongRow6(c => c.row == 6 && c.column != 4 || c.row == detourRow && c.column == 4).Cast<Cell>().ToArray();
		Field field = Field;
		Assert.Equal(new[] { field.fields[6, 2], field.fields[6, 3], field.fields[detourRow, 4], field.fields[6, 5], field.fields[6, 6], field.fields[6, 7] }, steps);
	}

	[Fact]
	public void ShortestPathFindsNoRouteThroughHiddenCells() {
		Assert.Null(RouteAlongRow6(c => c.row == 6 && c.column != 4));
	}
}

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// All state is static and rebuilt on every call, so only one search may run at a time. The search
/// is Dijkstra over a dense adjacency matrix built from a horizontal band of board rows.
/// </summary>
public static class Dejstra
{
	private static List<int> _pathResult;
	private static Cell[,] _cells;
	private static int Vertexes;
	private static int p;
	private static int v;
	private static int[,] adjacencyMatrix;
	/// <summary>
	/// A vertex whose distance is at or above this counts as unreachable, so this must stay larger
	/// than the number of cells in a band.
	/// </summary>
	private const int Infinity = 1000;
	private static int initialVertex;
	private static int finalVertex;
	private static int[] x;
	private static int[] t;
	private static int[] h;

	/// <summary>
	/// Returns the cells from the first step after the start up to and including the end. The start
	/// cell is never in the queue. Returns null when no route exists even after the band has been
	/// widened.
	/// </summary>
	public static Queue FindShortestPath(Cell initialVertexCell, Cell finalVertexCell)
	{
		_pathResult = new List<int>();
		BuildCellsMatrix(initialVertexCell, finalVertexCell, 0);
		CreateAdjencyMatrix();
		Queue queue = new Queue();
		if (CalculateShortestRoute())
		{
			queue = TransformVertexesIntoCellQueue();
		}
		else
		{
			Debug.Log("There is no short route");
			if (AdjustAlgorithm(initialVertexCell, finalVertexCell))
			{
				queue = TransformVertexesIntoCellQueue();
			}
			else
			{
				queue = null;
			}
		}
		return queue;
	}

	/// <summary>
	/// Tries a band 3 rows wider on each side, then 6. Any earlier partial result is cleared first.
	/// </summary>
	private static bool AdjustAlgorithm(Cell initialVertexCell, Cell finalVertexCell)
	{
		_pathResult.Clear();
		bool flag = false;
		int num1 = 2;
		int num2 = 3;
		int num3 = 3;
		for (int index = 0; index < num1; ++index)
		{
			Debug.Log("Trying to adjusting on " + num2);
			BuildCellsMatrix(initialVertexCell, finalVertexCell, num2);
			CreateAdjencyMatrix();
			flag = CalculateShortestRoute();
			if (flag)
				break;
			num2 += num2;
		}
		return flag;
	}

	/// <summary>
	/// The band spans the rows between the two cells plus adjastingValue extra rows on each side,
	/// and every column. Its height is capped at the board height; it is moved down to end at the
	/// last row there is, and up to hold the farther cell. Vertex number is bandRow * width + column;
	/// with width 8, band row 2 and column 3 it is 19.
	/// </summary>
	private static void BuildCellsMatrix(Cell initialVertexCell, Cell finalVertexCell, int adjastingValue)
	{
		LevelInfo levelInfo = LevelsInfo.instance.getLevelInfo(PlayerInfo.instance.currentLevel);
		int length1 = GameFacade.instance.field.fields.GetLength(1);
		int length2 = GameFacade.instance.field.fields.GetLength(0);
		int num1 = Mathf.Max(initialVertexCell.GlobalRow, finalVertexCell.GlobalRow);
		int num2 = Mathf.Min(initialVertexCell.GlobalRow, finalVertexCell.GlobalRow);
		int num3 = num1 - num2 + 1;
		int length3 = length1;
		if (num3 + adjastingValue * 2 <= length2)
		{
			num3 += adjastingValue * 2;
		}
		else
		{
			num3 = length2;
		}
		_cells = new Cell[num3, length3];
		int num4 = Mathf.Min(initialVertexCell.GlobalRow, finalVertexCell.GlobalRow);
		int num5 = num4 - adjastingValue >= 0 ? num4 - adjastingValue : 0;
		num5 = Mathf.Min(num5, GameFacade.instance.gameFactory.GlobalMatrix.GetLength(0) - num3);
		num5 = Mathf.Max(num5, num1 - num3 + 1);
		int num6 = num5;
		for (int index1 = 0; index1 <= num3 - 1; ++index1)
		{
			for (int index2 = 0; index2 <= length3 - 1; ++index2)
			{
				Cell globalCell = GameFacade.instance.field.GetGlobalCell(num6, index2);
				globalCell.tmp_row = index1;
				globalCell.tmp_column = index2;
				globalCell.VertexNumber = length3 * index1 + index2;
				_cells[index1, index2] = globalCell;
				if (initialVertexCell.GlobalRow == index1 + num5 && initialVertexCell.column == index2)
					initialVertex = globalCell.VertexNumber;
				if (finalVertexCell.GlobalRow == index1 + num5 && finalVertexCell.column == index2)
					finalVertex = globalCell.VertexNumber;
			}
			++num6;
		}
	}

	private static Queue TransformVertexesIntoCellQueue()
	{
		Queue queue = new Queue();
		for (int index = 0; index <= _pathResult.Count - 1; ++index)
			queue.Enqueue(GetCell(_pathResult[index]));
		return queue;
	}

	private static void CreateAdjencyMatrix()
	{
		int length1 = _cells.GetLength(0);
		int length2 = _cells.GetLength(1);
		Vertexes = length1 * length2;
		Setup();
		for (int vertex = 0; vertex < Vertexes; ++vertex)
		{
			for (int targetVertex = 0; targetVertex < Vertexes; ++targetVertex)
			{
				if (targetVertex == vertex)
					adjacencyMatrix[vertex, targetVertex] = 0;
				else
					adjacencyMatrix[vertex, targetVertex] = IsThereRoute(vertex, targetVertex);
			}
		}
	}

	private static int IsThereRoute(int vertex, int targetVertex)
	{
		Cell cell1 = GetCell(vertex);
		if (cell1 == null)
			throw new Exception("There is no cell with vertex number: " + vertex);
		Cell cell2 = GetCell(targetVertex);
		if (cell2 == null)
			throw new Exception("There is no cell with vertex number: " + targetVertex);
		// Cells at most one step apart, diagonals included, are neighbours. The weight depends
		// only on the target cell, so the matrix can be asymmetric; 0 means no edge.
		return Mathf.Abs(cell1.tmp_column - cell2.tmp_column) > 1 || Mathf.Abs(cell1.tmp_row - cell2.tmp_row) > 1 ? 0 : CheckMoveRules(cell2);
	}

	/// <summary>
	/// Scans the whole band on each lookup. Building the matrix makes two of these scans for each
	/// of the Vertexes² pairs.
	/// </summary>
	private static Cell GetCell(int targetVertex)
	{
		Cell[,] cellArray = _cells;
		int length1 = cellArray.GetLength(0);
		int length2 = cellArray.GetLength(1);
		for (int index1 = 0; index1 < length1; ++index1)
		{
			for (int index2 = 0; index2 < length2; ++index2)
			{
				Cell cell = cellArray[index1, index2];
				if (targetVertex == cell.VertexNumber)
					return cell;
			}
		}
		return null;
	}

	/// <summary>
	/// A cell is blocked if it is hidden, flagged or a blocking terrain type. isGreen overrides all
	/// of these and makes it walkable.
	/// </summary>
	private static int CheckMoveRules(Cell targetCell)
	{
		int num = 1;
		if (targetCell.isHidden)
			num = 0;
		else if (targetCell.isFlag)
			num = 0;
		else if (targetCell is RockCell)
			num = 0;
		else if (targetCell is BunkerCell)
			num = 0;
		else if (targetCell is BunkerCellMain)
			num = 0;
		else if (targetCell is GateCell)
			num = 0;
		else if (targetCell is SwampCell)
			num = 0;
		else if (targetCell is WallCell)
			num = 0;
		if (targetCell.isGreen)
			num = 1;
		return num;
	}

	private static void Setup()
	{
		p = Vertexes;
		adjacencyMatrix = new int[Vertexes, Vertexes];
		x = new int[Vertexes];
		t = new int[Vertexes];
		h = new int[Vertexes];
	}

	private static void FillWIthDebugData()
	{
		adjacencyMatrix[0, 0] = 0;
		adjacencyMatrix[0, 1] = 1;
		adjacencyMatrix[0, 2] = 0;
		adjacencyMatrix[0, 3] = 0;
		adjacencyMatrix[1, 0] = 0;
		adjacencyMatrix[1, 1] = 0;
		adjacencyMatrix[1, 2] = 1;
		adjacencyMatrix[1, 3] = 1;
		adjacencyMatrix[2, 0] = 0;
		adjacencyMatrix[2, 1] = 0;
		adjacencyMatrix[2, 2] = 0;
		adjacencyMatrix[2, 3] = 0;
		adjacencyMatrix[3, 0] = 1;
		adjacencyMatrix[3, 1] = 0;
		adjacencyMatrix[3, 2] = 1;
		adjacencyMatrix[3, 3] = 0;
		initialVertex = 0;
		finalVertex = 3;
		CalculateShortestRoute();
	}

	/// <summary>
	/// x marks settled vertices, t holds tentative distances and h holds predecessors. Each round
	/// settles the nearest unsettled vertex. The search stops once that vertex is finalVertex, and
	/// fails when only unreachable vertices remain.
	/// </summary>
	private static bool CalculateShortestRoute()
	{
		int index1 = 0;
		for (; index1 < p; ++index1)
		{
			t[index1] = Infinity;
			x[index1] = 0;
		}
		h[initialVertex] = 0;
		t[initialVertex] = 0;
		x[initialVertex] = 1;
		v = initialVertex;
		while (true)
		{
			int index2 = 0;
			for (; index2 < p; ++index2)
			{
				if (adjacencyMatrix[v, index2] != 0 && x[index2] == 0 && t[index2] > t[v] + adjacencyMatrix[v, index2])
				{
					t[index2] = t[v] + adjacencyMatrix[v, index2];
					h[index2] = v;
				}
			}
			int num = Infinity;
			v = -1;
			int index3 = 0;
			for (; index3 < p; ++index3)
			{
				if (x[index3] == 0 && t[index3] < num)
				{
					v = index3;
					num = t[index3];
				}
			}
			if (v == -1)
			{
				Debug.Log("There is no route");
				return false;
			}
			if (v == finalVertex)
				break;
			x[v] = 1;
		}
		// Walking predecessors and prepending gives start-to-end order, leaving out the start
		// itself.
		int index4 = finalVertex;
		while (index4 != initialVertex)
		{
			_pathResult.Insert(0, index4);
			index4 = h[index4];
		}
		return true;
	}
}

public class ShortestPath
{
	public static Queue FindShortestPath(Cell begin, Cell end)
	{
		Queue queue = Dejstra.FindShortestPath(begin, end);
		ShortestPath.PrintDebugOutput(queue);
		return queue;
	}

	private static void PrintDebugOutput(Queue queue)
	{
	}
}

/*
 * Finds a route between two board cells with Dijkstra's algorithm over a band of rows cut from the
 * level field. The steps share static state and must run in order. BuildCellsMatrix fills _cells
 * and the two end vertices, CreateAdjencyMatrix sizes the arrays and fills the edges,
 * CalculateShortestRoute writes _pathResult, and TransformVertexesIntoCellQueue maps the result
 * back to cells. If no route exists, the band is widened and searched again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public static class Dejstra
{
	private static List<int> _pathResult;
	private static Cell[,] _cells;
	private static int Vertexes;
	private static int p;
	private static int v;
	private static int[,] adjacencyMatrix;
	/// <summary>
	/// Distances count steps, so this acts as unreachable only while routes stay under 1000 steps.
	/// </summary>
	private const int Infinity = 1000;
	private static int initialVertex;
	private static int finalVertex;
	/// <summary>
	/// Per vertex, x marks settled vertices, t holds the best known step count and h the
	/// predecessor on that route.
	/// </summary>
	private static int[] x;
	private static int[] t;
	private static int[] h;

	/// <summary>
	/// Returns a queue of Cell objects from the first step to the target, with the start left out,
	/// or null when every band fails. Because all state is static, calls must not overlap.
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
	/// Tries bands with 3 and then 6 extra rows on each side, rebuilding the graph each time, and
	/// stops at the first route found.
	/// </summary>
	private static bool AdjustAlgorithm(Cell initialVertexCell, Cell finalVertexCell)
	{
		_pathResult.Clear();
		bool found = false;
		int attempts = 2;
		int extraRows = 3;
		for (int attempt = 0; attempt < attempts; ++attempt)
		{
			Debug.Log("Trying to adjusting on " + extraRows);
			BuildCellsMatrix(initialVertexCell, finalVertexCell, extraRows);
			CreateAdjencyMatrix();
			found = CalculateShortestRoute();
			if (found)
				break;
			extraRows += extraRows;
		}
		return found;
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
		int width = GameFacade.instance.field.fields.GetLength(1);
		int fieldLength = GameFacade.instance.field.fields.GetLength(0);
		int lastRow = Mathf.Max(initialVertexCell.GlobalRow, finalVertexCell.GlobalRow);
		int firstRow = Mathf.Min(initialVertexCell.GlobalRow, finalVertexCell.GlobalRow);
		int bandHeight = lastRow - firstRow + 1;
		if (bandHeight + adjastingValue * 2 <= fieldLength)
		{
			bandHeight += adjastingValue * 2;
		}
		else
		{
			bandHeight = fieldLength;
		}
		_cells = new Cell[bandHeight, width];
		// With rows 5 and 7, adjastingValue 3 and 20 rows in both the field and GlobalMatrix,
		// height is 3 + 6 = 9 and start is 2. Then min(2, 11) = 2 and max(2, -1) = 2, so the band
		// covers rows 2 to 10.
		int bandStart = firstRow - adjastingValue >= 0 ? firstRow - adjastingValue : 0;
		bandStart = Mathf.Min(bandStart, GameFacade.instance.gameFactory.GlobalMatrix.GetLength(0) - bandHeight);
		bandStart = Mathf.Max(bandStart, lastRow - bandHeight + 1);
		int globalRow = bandStart;
		for (int bandRow = 0; bandRow <= bandHeight - 1; ++bandRow)
		{
			for (int column = 0; column <= width - 1; ++column)
			{
				Cell globalCell = GameFacade.instance.field.GetGlobalCell(globalRow, column);
				// The band coordinates and VertexNumber are stored on the cell returned by
				// GetGlobalCell; IsThereRoute and GetCell read them back.
				globalCell.tmp_row = bandRow;
				globalCell.tmp_column = column;
				globalCell.VertexNumber = width * bandRow + column;
				_cells[bandRow, column] = globalCell;
				if (initialVertexCell.GlobalRow == bandRow + bandStart && initialVertexCell.column == column)
					initialVertex = globalCell.VertexNumber;
				if (finalVertexCell.GlobalRow == bandRow + bandStart && finalVertexCell.column == column)
					finalVertex = globalCell.VertexNumber;
			}
			++globalRow;
		}
	}

	private static Queue TransformVertexesIntoCellQueue()
	{
		Queue queue = new Queue();
		for (int index = 0; index <= _pathResult.Count - 1; ++index)
			queue.Enqueue(GetCell(_pathResult[index]));
		return queue;
	}

	/// <summary>
	/// Checks all Vertexes × Vertexes pairs and looks each cell up with the linear GetCell, so cost
	/// grows with the cube of the vertex count. A 9 × 8 band gives 72 vertices and 5184 pairs.
	/// </summary>
	private static void CreateAdjencyMatrix()
	{
		int rows = _cells.GetLength(0);
		int columns = _cells.GetLength(1);
		Vertexes = rows * columns;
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

	/// <summary>
	/// Cells more than one row or column apart get 0, meaning no edge. The eight neighbours,
	/// diagonals included, take their weight from CheckMoveRules.
	/// </summary>
	private static int IsThereRoute(int vertex, int targetVertex)
	{
		Cell cell = GetCell(vertex);
		if (cell == null)
			throw new Exception("There is no cell with vertex number: " + vertex);
		Cell targetCell = GetCell(targetVertex);
		if (targetCell == null)
			throw new Exception("There is no cell with vertex number: " + targetVertex);
		return Mathf.Abs(cell.tmp_column - targetCell.tmp_column) > 1 || Mathf.Abs(cell.tmp_row - targetCell.tmp_row) > 1 ? 0 : CheckMoveRules(targetCell);
	}

	private static Cell GetCell(int targetVertex)
	{
		int rows = _cells.GetLength(0);
		int columns = _cells.GetLength(1);
		for (int row = 0; row < rows; ++row)
		{
			for (int column = 0; column < columns; ++column)
			{
				Cell cell = _cells[row, column];
				if (targetVertex == cell.VertexNumber)
					return cell;
			}
		}
		return null;
	}

	/// <summary>
	/// The weight depends only on the target, so edges are directed: a blocked cell can be left but
	/// not entered. isGreen overrides every block, hidden cells included.
	/// </summary>
	private static int CheckMoveRules(Cell targetCell)
	{
		int weight = 1;
		if (targetCell.isHidden)
			weight = 0;
		else if (targetCell.isFlag)
			weight = 0;
		else if (targetCell is RockCell)
			weight = 0;
		else if (targetCell is BunkerCell)
			weight = 0;
		else if (targetCell is BunkerCellMain)
			weight = 0;
		else if (targetCell is GateCell)
			weight = 0;
		else if (targetCell is SwampCell)
			weight = 0;
		else if (targetCell is WallCell)
			weight = 0;
		if (targetCell.isGreen)
			weight = 1;
		return weight;
	}

	private static void Setup()
	{
		// p bounds every loop in CalculateShortestRoute, so Setup must run before it.
		p = Vertexes;
		adjacencyMatrix = new int[Vertexes, Vertexes];
		x = new int[Vertexes];
		t = new int[Vertexes];
		h = new int[Vertexes];
	}

	/// <summary>
	/// Needs arrays sized for at least four vertices; on this graph the route from 0 to 3 is 0, 1,
	/// 3.
	/// </summary>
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
	/// Each pass relaxes the edges of v, then picks the unsettled vertex with the smallest
	/// distance, and stops once that is finalVertex. If start and target are the same vertex, it is
	/// settled at once and never picked, so the method returns false.
	/// </summary>
	private static bool CalculateShortestRoute()
	{
		int vertex = 0;
		for (; vertex < p; ++vertex)
		{
			t[vertex] = Infinity;
			x[vertex] = 0;
		}
		h[initialVertex] = 0;
		t[initialVertex] = 0;
		x[initialVertex] = 1;
		v = initialVertex;
		while (true)
		{
			int neighbour = 0;
			for (; neighbour < p; ++neighbour)
			{
				if (adjacencyMatrix[v, neighbour] != 0 && x[neighbour] == 0 && t[neighbour] > t[v] + adjacencyMatrix[v, neighbour])
				{
					t[neighbour] = t[v] + adjacencyMatrix[v, neighbour];
					h[neighbour] = v;
				}
			}
			int nearestDistance = Infinity;
			v = -1;
			int candidate = 0;
			for (; candidate < p; ++candidate)
			{
				if (x[candidate] == 0 && t[candidate] < nearestDistance)
				{
					v = candidate;
					nearestDistance = t[candidate];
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
		// Walks predecessors back from the target, inserting at the front, so the list runs from
		// the first step to the target.
		int pathVertex = finalVertex;
		while (pathVertex != initialVertex)
		{
			_pathResult.Insert(0, pathVertex);
			pathVertex = h[pathVertex];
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

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// The host kept running in the Game2 scene: each call sends commands and a "board", and returns
/// what came back; the board's rows are kept, with the player's (P) row and column. Fields are
/// random, so the tests play as a player would: they read the board after each move and choose
/// the next one from it.
/// </summary>
public sealed class Game : IDisposable {
	readonly Process process;
	public readonly StringBuilder Log = new StringBuilder();
	public readonly Dictionary<int, string> Rows = new Dictionary<int, string>();
	public int Row, Column;

	public Game(TestHost host) {
		process = Process.Start(host.StartInfo("Game2"));
		process.ErrorDataReceived += (s, e) => { lock (Log) Log.AppendLine(e.Data); };
		process.BeginErrorReadLine();
		Do("wait 1");
	}

	public string Do(params string[] commands) {
		foreach (string command in commands.Append("board").Append("end")) process.StandardInput.WriteLine(command);
		lock (Log) Log.AppendLine("> " + string.Join("; ", commands));
		StringBuilder output = new StringBuilder();
		Rows.Clear();
		string line;
		while ((line = process.StandardOutput.ReadLine()) != null && line != "error: unknown command: end") {
			output.AppendLine(line);
			Match m = Regex.Match(line, @"^ *(\d+) ([.#~?FP0-9 ]+)$");
			if (m.Success && line[3] == ' ') Rows[int.Parse(m.Groups[1].Value)] = m.Groups[2].Value;
		}
		foreach (var row in Rows.Where(r => r.Value.Contains('P'))) {
			Row = row.Key;
			Column = row.Value.IndexOf('P');
		}
		lock (Log) Log.Append(output);
		return output.ToString();
	}

	public char At(int row, int column) {
		return Rows.ContainsKey(row) && column >= 0 && column < Rows[row].Length ? Rows[row][column] : ' ';
	}

	public IEnumerable<(int row, int column)> Around(int row, int column) {
		for (int r = row - 1; r <= row + 1; r++) {
			for (int c = column - 1; c <= column + 1; c++) {
				if ((r != row || c != column) && At(r, c) != ' ') yield return (r, c);
			}
		}
	}

	/// <summary>
	/// Hidden or flagged neighbours that may be mines: those beside no open zero (a zero's
	/// neighbours are safe, lit green but still hidden).
	/// </summary>
	public List<(int row, int column)> Suspects(int row, int column) {
		return Around(row, column).Where(p => (At(p.row, p.column) == '.' || At(p.row, p.column) == 'F')
			&& !Around(p.row, p.column).Any(q => At(q.row, q.column) == '0')).ToList();
	}

	/// <summary>
	/// Hidden cells that the open numbers show to be mines: a number with as many suspects as
	/// its value.
	/// </summary>
	public HashSet<(int, int)> Mines() {
		var mines = new HashSet<(int, int)>();
		foreach (var row in Rows) {
			for (int c = 0; c < row.Value.Length; c++) {
				char n = row.Value[c];
				var suspects = Suspects(row.Key, c);
				if (n > '0' && n <= '9' && suspects.Count == n - '0') mines.UnionWith(suspects);
			}
		}
		return mines;
	}

	/// <summary>
	/// One step into a hidden neighbour, a known mine first when wanted, else the one most
	/// numbers point at (or, shunning mines, the one fewest point at); with none around, a walk
	/// to an open cell beside the hidden ones.
	/// </summary>
	public string Explore(bool wantMines) {
		var mines = Mines();
		var hidden = Around(Row, Column).Where(p => At(p.row, p.column) == '.' && (wantMines || !mines.Contains(p))).ToList();
		Func<(int row, int column), int> weight = p => Around(p.row, p.column).Sum(q => char.IsDigit(At(q.row, q.column)) ? At(q.row, q.column) - '0' : 0);
		if (hidden.Count > 0) {
			var target = wantMines && hidden.Any(mines.Contains) ? hidden.First(mines.Contains)
				: wantMines ? hidden.OrderByDescending(weight).First() : hidden.OrderBy(weight).First();
			return Do($"tap {target.row} {target.column}", "wait 1.5");
		}
		var edge = Rows.SelectMany(r => Enumerable.Range(0, r.Value.Length).Select(c => (row: r.Key, column: c)))
			.Where(p => char.IsDigit(At(p.row, p.column)) && Around(p.row, p.column).Any(q => At(q.row, q.column) == '.' && (wantMines || !mines.Contains(q))))
			.OrderBy(p => Math.Abs(p.row - Row) + Math.Abs(p.column - Column)).FirstOrDefault();
		return Do($"tap {edge.row} {edge.column}", "wait 4");
	}

	/// <summary>
	/// One step up, else right, else left, closing a found bonus's pop-up first.
	/// </summary>
	public void Step() {
		int row = Row, column = Column;
		foreach (string key in new[] { "UpArrow", "RightArrow", "LeftArrow" }) {
			Do("press PopupClose", "key " + key, "wait 0.6");
			if (Row != row || Column != column) return;
		}
	}

	public void Dispose() {
		process.StandardInput.Close();
		process.WaitForExit(60000);
	}
}

// The host's commands, one a line, as the program reads them from standard input (README.md, "Commands").
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Commands {
	public static void Run(string line) {
		string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0 || a[0].StartsWith("#")) {
			return;
		}
		try {
			switch (a[0]) {
			case "wait": Engine.Run(F(a[1])); break;
			case "key": Engine.QueueKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true)); Engine.Step(); Engine.Step(); break;
			case "tap": TapCell(int.Parse(a[1]), int.Parse(a[2]), 0); break;
			case "rtap": TapCell(int.Parse(a[1]), int.Parse(a[2]), 1); break;
			case "click": Click(new Vector3(F(a[1]), F(a[2]), 0), 0); break;
			case "drag": Engine.QueueDrag(new Vector3(F(a[1]), F(a[2]), 0), new Vector3(F(a[3]), F(a[4]), 0), 5); Engine.Run(0.2f); break;
			case "press": Find(a[1]).GetComponent<tk2dButton>().Press(); Engine.Step(); break;
			case "send": Find(a[1]).SendMessage(a[2]); Engine.Step(); break;
			case "move": Find(a[1]).transform.position = new Vector3(F(a[2]), F(a[3]), F(a[4])); break;
			case "load": Application.LoadLevel(a[1]); Engine.Step(); break;
			case "dump":
				foreach (GameObject root in a.Length > 1 ? new[] { Find(a[1]) } : Engine.RootObjects.ToArray()) {
					Dump(root.transform, 0);
				}
				break;
			case "board": Board(); break;
			default: Console.WriteLine("error: unknown command: " + line); break;
			}
		} catch (Exception e) {
			Console.WriteLine("error: " + line + ": " + (e.InnerException ?? e).Message);
		}
	}

	static float F(string s) {
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// An active object by name, or "Owner.field": the object that a serialized field of a script
	/// on Owner refers to (two views may each have a "restartButton"); "Parent/child" names a child.
	/// </summary>
	static GameObject Find(string name) {
		string[] parts = name.Split('.');
		string[] path = parts[0].Split('/');
		GameObject go = GameObject.Find(path[0]);
		for (int i = 1; i < path.Length && go != null; i++) {
			Transform child = go.transform.FindChild(path[i]);
			go = child != null && child.gameObject.activeSelf ? child.gameObject : null;
		}
		if (go != null && parts.Length > 1) {
			go = go.GetComponents(typeof(Component))
				.Select(c => c.GetType().GetField(parts[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.GetValue(c))
				.Select(v => v is Component c ? c.gameObject : v as GameObject)
				.FirstOrDefault(v => v != null && v.activeSelf);
		}
		if (go == null) {
			throw new ArgumentException("no active object " + name);
		}
		return go;
	}

	static void Click(Vector3 screenPoint, int button) {
		Engine.QueueClick(screenPoint, button);
		Engine.Step();
		Engine.Step();
	}

	/// <summary>
	/// Clicks where the game camera shows the cell.
	/// </summary>
	static void TapCell(int row, int column, int button) {
		Transform cell = GameFacade.instance.getCellTransform(row, column);
		Click(GameFacade.instance.camera.camera.WorldToScreenPoint(cell.position), button);
	}

	static string N(float f) {
		return f.ToString("0.##", CultureInfo.InvariantCulture);
	}

	static string V(Vector3 v) {
		return "(" + N(v.x) + "," + N(v.y) + "," + N(v.z) + ")";
	}

	static string C(Color c) {
		return c == Color.white ? "" : " rgba(" + N(c.r) + "," + N(c.g) + "," + N(c.b) + "," + N(c.a) + ")";
	}

	/// <summary>
	/// One line an active object: name, layer, world position, then its components.
	/// </summary>
	static void Dump(Transform t, int depth) {
		if (!t.gameObject.activeSelf) {
			return;
		}
		StringBuilder s = new StringBuilder(new string(' ', depth * 2) + t.name);
		if (t.gameObject.layer != 0) {
			s.Append(" L" + t.gameObject.layer);
		}
		s.Append(" " + V(t.position));
		foreach (Component c in t.GetComponents(typeof(Component))) {
			if (c is Transform) {
				continue;
			}
			s.Append(" | " + c.GetType().Name);
			if (c is tk2dTextMesh) {
				s.Append(" \"" + ((tk2dTextMesh)c).text + "\"" + C(((tk2dTextMesh)c).color));
			} else if (c is tk2dBaseSprite) {
				tk2dBaseSprite sprite = (tk2dBaseSprite)c;
				s.Append(" " + (sprite.CurrentSpriteName ?? "#" + sprite.spriteId) + C(sprite.color));
			} else if (c is ParticleSystem) {
				// A looping system keeps emitting; one whose loop was stopped fades out.
				s.Append(((ParticleSystem)c).isPlaying && ((ParticleSystem)c).loop ? " on" : " off");
			} else if (c is Renderer) {
				Renderer r = (Renderer)c;
				s.Append((r.enabled ? " on" : " off") + (r.sharedMaterial != null ? " " + r.sharedMaterial.name : ""));
			} else if (c is MeshFilter && ((MeshFilter)c).mesh.vertices.Length > 0) {
				Mesh m = ((MeshFilter)c).mesh;
				s.Append(" " + m.vertices.Length + "v " + m.triangles.Length / 3 + "t " + V(m.bounds.size));
				foreach (var g in m.colors.GroupBy(k => N(k.a)).OrderBy(g => g.Key)) {
					s.Append(" a" + g.Key + ":" + g.Count());
				}
			}
		}
		Console.WriteLine(s);
		foreach (Transform child in t) {
			Dump(child, depth + 1);
		}
	}

	/// <summary>
	/// The field, the farthest row first, a character a cell: P player, F flag, ? question,
	/// # obstacle (wall, rock or palm, gate, bunker), ~ swamp, . hidden, 0-8 an open cell's number.
	/// </summary>
	static void Board() {
		Cell[,] m = GameFacade.instance.gameFactory.GlobalMatrix;
		Cell player = GameFacade.instance.playerController.cell;
		for (int row = m.GetLength(0) - 1; row >= 0; row--) {
			StringBuilder s = new StringBuilder(row.ToString().PadLeft(3) + " ");
			for (int column = 0; column < m.GetLength(1); column++) {
				s.Append(Char(m[row, column], player));
			}
			Console.WriteLine(s);
		}
	}

	static char Char(Cell c, Cell player) {
		if (c == null) return ' ';
		if (player != null && c.GlobalRow == player.GlobalRow && c.column == player.column) return 'P';
		if (c.isQuestion) return '?';
		if (c.isFlag) return 'F';
		if (c is WallCell || c is RockCell || c is GateCell || c is BunkerCellMain && !((BunkerCellMain)c).isDestroyed
			|| c is BunkerCell && !((BunkerCell)c).mainCell.isDestroyed) return '#';
		if (c is SwampCell) return '~';
		if (c.isHidden) return '.';
		return (char)('0' + c.BombCount);
	}
}

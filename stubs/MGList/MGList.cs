// Stand-in for the MGList list control (SyroLio.UI.Controls): shows the rows that the MGListController
// on its own object or a parent (else the scene's one) gives it, one under another, and reuses the
// rows it hides.
using System.Collections.Generic;
using UnityEngine;

namespace SyroLio.UI.Controls
{
	public class MGList : MonoBehaviour
	{
		private readonly List<MonoBehaviour> rows = new List<MonoBehaviour>();

		private readonly Queue<MonoBehaviour> spare = new Queue<MonoBehaviour>();

		/// <summary>
		/// A hidden row to fill again, or null when there is none.
		/// </summary>
		public MonoBehaviour DequeueRow()
		{
			return spare.Count > 0 ? spare.Dequeue() : null;
		}

		/// <summary>
		/// The data changed: every shown row is hidden, so the next Redraw asks for all rows anew.
		/// </summary>
		public void InvalidateData()
		{
			while (rows.Count > 0)
				HideLastRow();
		}

		/// <summary>
		/// Asks for the rows not shown yet, hides those past the row count and lays them out from the
		/// top, one row height apart.
		/// </summary>
		public void Redraw()
		{
			MGListController controller = FindController();
			int count = controller.GetListRowCount(this);
			float height = controller.GetListRowHeight(this);
			while (rows.Count > count)
				HideLastRow();
			for (int i = 0; i < count; i++)
			{
				if (i == rows.Count)
					rows.Add(controller.GetListRow(this, i));
				MonoBehaviour row = rows[i];
				row.transform.parent = transform;
				row.transform.localPosition = new Vector3(0f, -i * height, 0f);
				row.gameObject.SetActive(true);
			}
		}

		private void HideLastRow()
		{
			MonoBehaviour row = rows[rows.Count - 1];
			rows.RemoveAt(rows.Count - 1);
			row.gameObject.SetActive(false);
			spare.Enqueue(row);
		}

		/// <summary>
		/// The controller on this object or the nearest parent, else the scene's one.
		/// </summary>
		private MGListController FindController()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				Component[] found = t.gameObject.GetComponents(typeof(MGListController));
				if (found.Length > 0)
					return (MGListController)found[0];
			}
			return (MGListController)FindObjectOfType(typeof(MGListController));
		}
	}
}

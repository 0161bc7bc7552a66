/*
 * List data source: supplies each row's component, one row height, and the row count for an
 * MGList.
 */
using SyroLio.UI.Controls;
using UnityEngine;

namespace SyroLio.UI.Controls
{
	public interface MGListController
	{
		MonoBehaviour GetListRow(MGList list, int rowIndex);

		float GetListRowHeight(MGList list);

		int GetListRowCount(MGList list);
	}
}

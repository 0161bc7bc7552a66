/// <summary>
/// Draws inspector GUI for a given object, told whether it's a prefab.
/// </summary>
public interface KGFICustomInspectorGUI
{
	void DrawInspectorGUI(object theObject, bool theIsPrefab);
}

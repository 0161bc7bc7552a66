/// <summary>
/// 2D GUI contract: render the GUI and report an integer layer.
/// </summary>
public interface KGFIGui2D
{
	void RenderGUI();

	int GetLayer();
}

/// <summary>
/// Control contract: render itself, report its name and its visibility.
/// </summary>
public interface KGFIControl
{
	void Render();

	string GetName();

	bool IsVisible();
}

/// <summary>
/// Single callback that is handed a slider value as float.
/// </summary>
public interface IChangeSliderListener
{
	void ChangeSliderValue(float value);
}

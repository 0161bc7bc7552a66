/// <summary>
/// Declares one parameterless dealloc method for implementers to provide themselves.
/// </summary>
public interface IDealloc
{
	void dealloc();
}

/// <summary>
/// Three movement values: walk, run and moving in boots.
/// </summary>
public enum MovingType
{
	Walk,
	Run,
	MoveInBoots
}

/// <summary>
/// Two values: the default animation or a death camera animation.
/// </summary>
public enum AnimationType
{
	DefaultAnimation,
	DeathCameraAnimation
}

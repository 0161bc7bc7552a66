/// <summary>
/// Base of the touch-driven screens (MenuController).
/// </summary>
public class TouchBehaviour : BaseBehaviour
{
}

/// <summary>
/// Views of the game session that the models report to.
/// </summary>
public class GameView
{
    public GameView(Player model)
    {
        player = new PlayerView(model);
    }

    public PlayerView player { get; private set; }
}

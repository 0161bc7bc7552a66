/// <summary>
/// Views of the game session that the models report to.
/// </summary>
public class GameView
{
    public GameView()
    {
        player = new PlayerView();
    }

    public PlayerView player { get; private set; }
}

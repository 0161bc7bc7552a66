/// <summary>
/// Gameplay numbers shared by every mode. Hit points are whole units; body armour halves a hit.
/// </summary>
public class GameOptionInfo
{
    private static GameOptionInfo _instance = new GameOptionInfo();
    public static GameOptionInfo instance
    {
        get
        {
            return _instance;
        }
    }

    private GameOptionInfo()
    {
    }

    public int startHealh = 10;
    public int mineDamage = 4;
    /// <summary>
    /// A big mine kills on a direct step whatever the health left.
    /// </summary>
    public int bigMineDamege = 100;
    public int sniperDamage = 2;
    public int firstAidHealing = 5;
}

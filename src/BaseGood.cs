/// <summary>
/// A good sold for coins: its shown name and its price.
/// </summary>
public class BaseGood
{
    public string name { get; protected set; }
    public int price { get; protected set; }
}

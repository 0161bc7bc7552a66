/// <summary>
/// An in-app purchase of the super shop: count coins or lives for price dollars (eTapjoy: free
/// offers, no count or price).
/// </summary>
public class SuperShopGood
{
    public SuperShopGood(SuperGoodTypes type, int count, float price)
    {
        this.type = type;
        this.count = count;
        this.price = price;
    }

    public SuperGoodTypes type { get; private set; }
    public int count { get; private set; }
    public float price { get; private set; }
}

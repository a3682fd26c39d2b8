/// <summary>
/// Nests CurrencyId, where Free is 0 and Sold is 4.
/// </summary>
public static class Currency
{
    public enum CurrencyId
    {
        Free,
        Ads,
        Gems,
        Coins,
        Sold
    }
}

/// <summary>
/// Holds one in-app purchase product id as a constant string.
/// </summary>
public static class NoAdsIapProduct
{
    public const string ProductId = "no_ads";
}

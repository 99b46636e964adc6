/// <summary>
/// In-app purchases through the store's billing; buying No-Ads disables ads.
/// </summary>
public class IapService
{
    public static IapService Instance { get; } = new IapService();

    public void BuyProduct(string productId)
    {
        Billing.Purchase(productId, success =>
        {
            if (success && productId == NoAdsIapProduct.ProductId)
            {
                Contexts.sharedInstance.app.areAdsDisabled = true;
            }
        });
    }
}

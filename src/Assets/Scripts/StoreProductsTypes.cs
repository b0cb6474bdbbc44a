/// <summary>
/// Six store products: a boost and an update each for tapper, post and CM.
/// </summary>
public enum StoreProductsTypes
{
    TapperBoost,
    PostBoost,
    CMBoost,
    TapperUpdate,
    PostUpdate,
    CMUpdate
}

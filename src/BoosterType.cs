/// <summary>
/// Names the six boosters: three kinds, each with a premium variant.
/// </summary>
public enum BoosterType
{
    Tapper,
    TapperPremium,
    Followers,
    FollowersPremium,
    Managers,
    ManagersPremium
}

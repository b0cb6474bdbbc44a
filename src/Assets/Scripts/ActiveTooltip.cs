/// <summary>
/// Five values: none, three upgrade tooltips, and a network tooltip.
/// </summary>
public enum ActiveTooltip
{
    none,
    upgrade1,
    upgrade2,
    upgrade3,
    network
}

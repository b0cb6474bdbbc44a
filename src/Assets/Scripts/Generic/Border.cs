/// <summary>
/// Names the two sides, left and right.
/// </summary>
public enum Border
{
    Left,
    Right
}

/// <summary>
/// One leaderboard entry: a user ID, a display name and a score.
/// </summary>
public class UserScore
{
    public string ID;
    public string name;
    public double score;
}

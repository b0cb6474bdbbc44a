public static class Utils
{
    public static string FormatNumber(double value, string format)
    {
        return value.ToString(format);
    }
}

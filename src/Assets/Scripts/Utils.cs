using System;

public static class Utils
{
    // halves away from zero, as Unity's runtime formats them
    public static string FormatNumber(double value, string format)
    {
        int digits;
        int.TryParse(format.Substring(1), out digits);
        return Math.Round(value, digits, MidpointRounding.AwayFromZero).ToString(format);
    }
}

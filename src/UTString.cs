/*
 * Extension methods that test and parse configuration strings with the invariant culture: "1" is
 * an integer and also a float, "0.5" a float, "true" a boolean. ToTitle capitalises the first letter.
 */
using System.Globalization;

public static class UTString
{
    public static bool IsBoolean(this string s)
    {
        bool value;
        return bool.TryParse(s, out value);
    }

    public static bool AsBoolean(this string s)
    {
        return bool.Parse(s);
    }

    public static bool IsInteger(this string s)
    {
        int value;
        return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
    }

    public static int AsInteger(this string s)
    {
        return int.Parse(s, NumberStyles.Integer, CultureInfo.InvariantCulture);
    }

    public static bool IsFloat(this string s)
    {
        float value;
        return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    public static float AsFloat(this string s)
    {
        return float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
    }

    public static string ToTitle(this string s)
    {
        return s.Length == 0 ? s : char.ToUpperInvariant(s[0]) + s.Substring(1);
    }
}

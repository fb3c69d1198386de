using System.Globalization;

/// <summary>
/// Forgiving parsers for saved and table values: text that is not a number or a bool gives 0 or
/// false instead of throwing.
/// </summary>
public static class GValueParse
{
    public static int IntParse(string str)
    {
        int result;
        if (int.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
            return result;

        // "12.0" or "3.5" from a table or a JSON number: the whole part.
        double d;
        if (double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            return (int)d;

        return 0;
    }

    public static long LongParse(string str)
    {
        long result;
        if (long.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
            return result;

        return IntParse(str);
    }

    /// <summary>
    /// "True"/"False" in any case, or a number (non-zero is true).
    /// </summary>
    public static bool BoolParse(string str)
    {
        bool result;
        if (bool.TryParse(str, out result))
            return result;

        return 0 != IntParse(str);
    }
}

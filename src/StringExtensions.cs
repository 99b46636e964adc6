using System.Linq;

public static class StringExtensions
{
    /// <summary>
    /// "a, b,c" gives ["a", "b", "c"].
    /// </summary>
    public static string[] ArrayFromCSV(this string csv)
    {
        return csv.Split(',').Select(s => s.Trim()).ToArray();
    }
}

/// <summary>
/// Helpers that the Lua side and the C# panels share.
/// </summary>
public static class LuaUtils
{
    /// <summary>
    /// The number at the start of the text ("3" and "3,frame" give 3); 0 when there is none.
    /// </summary>
    public static int StringToInt(string value)
    {
        int number;
        int.TryParse((value ?? string.Empty).Split(',')[0], out number);
        return number;
    }
}

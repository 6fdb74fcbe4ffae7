using System.Collections.Generic;

/// <summary>
/// The engine scenes that the code loads, as the start holds them (scenes are not written): each entry is a view
/// under Resources to instantiate, or one view-format line for an object of its own.
/// </summary>
public static class Scenes
{
    public const string First = "Start";

    public static readonly Dictionary<string, string[]> Table = new Dictionary<string, string[]>
    {
        [First] = new[]
        {
            "GameRoot: XDontDestroyUIPanel UICanvansMain",
        },
        ["Main"] = new string[0],
        ["EditScene"] = new string[0],
    };
}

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
            "GameRoot: XMainScenes GameCenter BerryNetObj AudioManager AudioSource",
            "UI/Window/Canvas_Tips",
            "UI/Window/Canvas_Login",
            "UI/Window/Canvas_UserLogin",
            "XBCTEST: XBCTEST\n  button: Button\n    Text: Text text=隐藏\n  button11: Button\n    Text: Text text=显示\n  gameObject: Image",
        },
        ["Main"] = new[]
        {
            "Main Camera",
            "UI/Window/Canvas_newMain",
            "UI/Window/Canvas_AllLevel",
        },
        ["EditScene"] = new[]
        {
            "Main Camera",
            "EditRoot",
            "UI/Window/Canvas_EditMain",
            "UI/Window/UIDynamicWindow",
            "UI/Window/UIControlWindow",
            "UI/Window/Canvas_LevelFinish",
        },
    };
}

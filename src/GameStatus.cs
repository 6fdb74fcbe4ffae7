/// <summary>
/// What the edit scene does with the level it is handed: edit it, test it from the editor, play it as a
/// challenge or server level, or play it as an adventure level.
/// </summary>
public enum GameStatus
{
    Edit,
    Test,
    Gaming,
    Story
}

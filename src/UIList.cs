/// <summary>
/// The on-screen controls.
/// </summary>
public enum UIList
{
    Left,
    Right,
    Jump,
    Skill
}

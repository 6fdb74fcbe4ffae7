using UnityEngine.UI;

/// <summary>
/// The game's toggle.
/// </summary>
public class HUIToggle : Toggle
{
}

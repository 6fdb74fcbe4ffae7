using UnityEngine;

/// <summary>
/// The level's introduction on the HUD.
/// </summary>
public class UIPanelLevelIntro : MonoBehaviour
{
}

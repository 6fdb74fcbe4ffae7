using UnityEngine;

/// <summary>
/// A cell of the backpack.
/// </summary>
public class PacksackItem : MonoBehaviour
{
}

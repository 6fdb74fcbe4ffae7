/// <summary>
/// Whether a cell of the edit area holds an item.
/// </summary>
public enum MeshItemStatus
{
    Free,
    Occupied
}

/// <summary>
/// What the editor is busy with: the palette window is in front, an item is selected, or it is dragged.
/// </summary>
public enum EditStatus
{
    None,
    SelectWindow,
    SelectItem,
    Drag
}

/// <summary>
/// A cell of the edit area and the item in it.
/// </summary>
public class MeshItem : UnityEngine.Object
{
    public Position2 pos;
    public MeshItemStatus status = MeshItemStatus.Free;
    public SceneItemBase item;
}

/// <summary>
/// Told when a palette cell is clicked.
/// </summary>
public interface IEditButtonListener
{
    void OnUISceneItemClick(UISceneItem item);
}

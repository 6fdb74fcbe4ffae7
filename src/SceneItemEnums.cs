/// <summary>
/// How a receiver combines the states of the senders with its receive id: all/any/exactly one of them on, or off.
/// </summary>
public enum ReceiveStatus
{
    AllActive,
    AnyActive,
    SingleActive,
    SingleUnactive,
    AllUnactive,
    AnyUnactive
}

/// <summary>
/// How a scene item is triggered.
/// </summary>
public enum SceneItemTriggerType
{
    None,
    Sender,
    Receiver
}

/// <summary>
/// The kind of a scene item.
/// </summary>
public enum SceneItemType
{
    Brick,
    Prop,
    Mechanism,
    Enemy
}

/// <summary>
/// Which side of the edit area a button grows it to.
/// </summary>
public enum DirectionType
{
    Up,
    Down,
    Left,
    Right
}

/// <summary>
/// An edit area button: Show asks before growing the area.
/// </summary>
public enum SButtonType
{
    Show,
    Hide
}

/// <summary>
/// The physics layers the items and characters use; CharacterClip is the solid layer.
/// </summary>
public enum LayerType
{
    Default = 0,
    CharacterClip = 8
}

/// <summary>
/// A sender: it broadcasts its state under its trigger id.
/// </summary>
public interface IItemTriggerListener
{
    int TriggerID { get; set; }
    bool Status { get; set; }
}

/// <summary>
/// A receiver: the senders with its receive id reach it, combined by its receive status.
/// </summary>
public interface IItemReceiverListener
{
    int ReceiveID { get; set; }
    ReceiveStatus ReceiveStatus { get; set; }
    void ReceiveMessage(int receiveID, bool value);
}

/// <summary>
/// An item that a bomb stuns.
/// </summary>
public interface IBombListener
{
    void OnBombTrigger();
}

/// <summary>
/// Marks a skeleton animation adapter.
/// </summary>
public interface ISkeletonAnimation
{
}

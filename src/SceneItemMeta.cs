/// <summary>
/// A parameter of a scene item kind, as the property window shows it: the item, the parameter key (its
/// prefix names the control), the control's values and its title.
/// </summary>
public class SceneItemMeta
{
    public string item_id;
    public string meta_key;
    public string meta_value;
    public string meta_value2;
}

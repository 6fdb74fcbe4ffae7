/// <summary>
/// Wraps a single public int ID; the class has no methods.
/// </summary>
public class XShopItemID{
    public int id;
}

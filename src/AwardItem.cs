/// <summary>
/// An ID paired with a number, held as two public ints.
/// </summary>
public class AwardItem{
    public int id;
    public int number;
}

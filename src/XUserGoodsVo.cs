/// <summary>
/// Four public ints for one goods entry: ugid, gid, gtype and gnum.
/// </summary>
public class XUserGoodsVo {
    public int ugid;
    public int gid;
    public int gtype;
    public int gnum;
}

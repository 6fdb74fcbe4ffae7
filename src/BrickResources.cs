/*
 * Maps a numeric brick code to a Sprite loaded from Resources, with separate lookups for the
 * normal and desert brick sets and for their horizontal and vertical collider strips. Every lookup
 * writes its result into the one shared static sprite field and then returns that field, so the
 * methods share state. A code that matches no case returns whatever sprite the last call of any
 * lookup loaded, or null if none has run yet. Each call loads from Resources again instead of
 * caching per code.
 */
using UnityEngine;
//设置方块管理的编号资源
public class BrickResources
{
    //正常情况的贴图
    public static Sprite sprite;
    /// <summary>
    /// 初始化方块的数据
    /// </summary>
    /// <param name="number">对应编号资源</param>
    /// <returns>返回一个图片资源</returns>
    public static Sprite InitBrickResources(int number)
    {

        // Codes 1 to 12 run in rows of four: 1–4 pick the A files, 5–8 the B files and 9–12 the C
        // files, with the position in the row as the trailing digit; for example 6 is second in
        // the B row and loads ui-cB2.
        switch (number)
        {
            case 1:
                sprite = Resources.Load<Sprite>("BrickUI/Init/ui-cA1");
                break;
            case 2:
                sprite = Resources.Load<Sprite>("BrickUI/Init/ui-cA2");
                break;
            case 3:
                sprite = Resources.Load<Sprite>("BrickUI/Init/ui-cA3");
                break;
            case 4:
                sprite = Resources.Load<Sprite>("BrickUI/Init/ui-cA4");
                break;
            case 5:
                sprite = Resources.Load<Sprite>("BrickUI/Init/ui-cB1");
                break;
            case 6:
                sprite = Resources.Load<Sprite>("BrickUI/Init/ui-cB2");
                break;
            case 7:
                sprite = Resources.Load<Sprite>("BrickUI/Init/ui-cB3");
                break;
            case 8:
                sprite = Resources.Load<Sprite>("BrickUI/Init/ui-cB4");
                break;
            case 9:
                sprite = Resources.Load<Sprite>("BrickUI/Init/ui-cC1");
                break;
            case 10:
                sprite = Resources.Load<Sprite>("BrickUI/Init/ui-cC2");
                break;
            case 11:
                sprite = Resources.Load<Sprite>("BrickUI/Init/ui-cC3");
                break;
            case 12:
                sprite = Resources.Load<Sprite>("BrickUI/Init/ui-cC4");
                break;
        }
        // Returns the shared field, not a local, so an out-of-range code such as 0 or 13 hands
        // back the previous load; Resources.Load yields null when the path holds no Sprite.
        return sprite;
    }
    /// <summary>
    /// 横条碰撞盒
    /// </summary>
    /// <param name="number">对应编号资源</param>
    /// <returns>返回一个图片资源</returns>
    public static Sprite HorizontalBrickResources(int number)
    {
        // Only codes 1 to 4 are handled, and the code is used directly as the file's trailing
        // digit.
        switch (number)
        {
            case 1:
                sprite = Resources.Load<Sprite>("BrickUI/Horizontal/ui-h1");
                break;
            case 2:
                sprite = Resources.Load<Sprite>("BrickUI/Horizontal/ui-h2");
                break;
            case 3:
                sprite = Resources.Load<Sprite>("BrickUI/Horizontal/ui-h3");
                break;
            case 4:
                sprite = Resources.Load<Sprite>("BrickUI/Horizontal/ui-h4");
                break;
        }
        return sprite;
    }
    /// <summary>
    /// 竖条碰撞盒
    /// </summary>
    /// <param name="number">对应编号资源</param>
    /// <returns>返回一个图片资源</returns>
    public static Sprite VerticalBrickResources(int number)
    {
        // Codes 1 to 8 map straight onto the eight vertical files; any other code leaves the
        // shared field unchanged.
        switch (number)
        {
            case 1:
                sprite = Resources.Load<Sprite>("BrickUI/Vertical/ui-sA1");
                break;
            case 2:
                sprite = Resources.Load<Sprite>("BrickUI/Vertical/ui-sA2");
                break;
            case 3:
                sprite = Resources.Load<Sprite>("BrickUI/Vertical/ui-sA3");
                break;
            case 4:
                sprite = Resources.Load<Sprite>("BrickUI/Vertical/ui-sA4");
                break;
            case 5:
                sprite = Resources.Load<Sprite>("BrickUI/Vertical/ui-sA5");
                break;
            case 6:
                sprite = Resources.Load<Sprite>("BrickUI/Vertical/ui-sA6");
                break;
            case 7:
                sprite = Resources.Load<Sprite>("BrickUI/Vertical/ui-sA7");
                break;
            case 8:
                sprite = Resources.Load<Sprite>("BrickUI/Vertical/ui-sA8");
                break;
        }
        return sprite;
    }


    //沙漠的图片
    /// <summary>
    /// 沙漠初始化方块的数据
    /// </summary>
    /// <param name="number">对应编号资源</param>
    /// <returns>返回一个图片资源</returns>
    public static Sprite DesertInitBrickResources(int number)
    {
        // Desert codes pair up by letter: 1–2 give A1/A2, 3–4 give B1/B2 and 5–6 give C1/C2, so
        // code 4 loads ui-B2. All desert strips sit in one DesertBrick folder and differ only by
        // file prefix.
        switch (number)
        {
            case 1:
                sprite = Resources.Load<Sprite>("BrickUI/DesertBrick/ui-A1");
                break;
            case 2:
                sprite = Resources.Load<Sprite>("BrickUI/DesertBrick/ui-A2");
                break;
            case 3:
                sprite = Resources.Load<Sprite>("BrickUI/DesertBrick/ui-B1");
                break;
            case 4:
                sprite = Resources.Load<Sprite>("BrickUI/DesertBrick/ui-B2");
                break;
            case 5:
                sprite = Resources.Load<Sprite>("BrickUI/DesertBrick/ui-C1");
                break;
            case 6:
                sprite = Resources.Load<Sprite>("BrickUI/DesertBrick/ui-C2");
                break;
        }
        return sprite;
    }
    /// <summary>
    /// 沙漠横条碰撞盒
    /// </summary>
    /// <param name="number">对应编号资源</param>
    /// <returns>返回一个图片资源</returns>
    public static Sprite DesertHorizontalBrickResources(int number)
    {
        // Only codes 1 and 2 are handled here.
        switch (number)
        {
            case 1:
                sprite = Resources.Load<Sprite>("BrickUI/DesertBrick/ui-H1");
                break;
            case 2:
                sprite = Resources.Load<Sprite>("BrickUI/DesertBrick/ui-H2");
                break;
        }
        return sprite;
    }
    /// <summary>
    /// 沙漠竖条碰撞盒
    /// </summary>
    /// <param name="number">对应编号资源</param>
    /// <returns>返回一个图片资源</returns>
    public static Sprite DesertVerticalBrickResources(int number)
    {
        // Codes 1 to 3 are handled; a 4 falls through and returns the previously loaded sprite,
        // which may belong to a different brick set.
        switch (number)
        {
            case 1:
                sprite = Resources.Load<Sprite>("BrickUI/DesertBrick/ui-S1");
                break;
            case 2:
                sprite = Resources.Load<Sprite>("BrickUI/DesertBrick/ui-S2");
                break;
            case 3:
                sprite = Resources.Load<Sprite>("BrickUI/DesertBrick/ui-S3");
                break;
        }
        return sprite;
    }
}

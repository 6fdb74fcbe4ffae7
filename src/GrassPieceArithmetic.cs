/*
 * Picks each grass brick's sprite from the bricks around it on the EditMesh grid, so touching
 * bricks of the same ID render as horizontal runs, shaded stacks or vertical stumps. It uses the
 * same tiling rules as DesertBrickArithmentic but draws from larger sprite pools. PropsTraverse
 * reads the four neighbours through TrueOrFalse and Judged, then routes to the stack, column or
 * single-neighbour rules. Those rules read the public role and colour fields of the brick above or
 * below. UpdateBrick refreshes every same-ID brick in a 7 by 7 window after Init, SetPos,
 * OnChanged or DestroyItem.
 */
using System;
using UnityEngine;
using Spine.Unity;

public class GrassPieceArithmetic : SceneItemBase
{
    /// <summary>
    /// Init replaces this with the SpriteRenderer on this object. Every sprite choice writes to it,
    /// and PropHierarchy needs it to be non-null.
    /// </summary>
    public SpriteRenderer spriteRenderer;

    /// <summary>
    /// Chosen once per brick in Init and reused on every refresh.
    /// </summary>
    private Sprite spriteHorizontal;
    private Sprite spriteInit;
    private Sprite spriteInitDarkColor;
    private Sprite spriteInitMaxDarkColor;

    private Sprite spriteHeadStump;
    private Sprite spriteHeadStumpDarkColor;
    private Sprite spriteHeadMaxDarkColor;
    private Sprite spriteMiddleStump;
    private Sprite spriteDownmostStump;
    /// <summary>
    /// Scratch slot returned by GrassPieceSprite and VerticalGrassPieceSprite. An unhandled number
    /// returns whatever this last held.
    /// </summary>
    private Sprite sprite;

    /// <summary>
    /// Scratch result of Judged, holding 1 or 2 after any call.
    /// </summary>
    private int numberBrick;

    /// <summary>
    /// 草堆颜色。
    /// </summary>
    public enum GrassPieceColorType
    {
        Init,
        DarkColor,
        MaxDarkColor,
        None,
    }

    /// <summary>
    /// 竖着的草堆类型。
    /// </summary>
    public enum VerticalGrassPieceType
    {
        /// <summary>
        /// None marks a plain piece. Neighbours test for None and DownmostStump to tell a shaded
        /// stack from a stump column.
        /// </summary>
        None,
        HeadStump,
        MiddleStump,
        DownmostStump,
    }

    /// <summary>
    /// 草堆的颜色类型。
    /// </summary>
    public GrassPieceColorType grassPieceColorType;

    /// <summary>
    /// 竖着的草堆类型。
    /// </summary>
    public VerticalGrassPieceType verticalGrassPieceColorType;

    private bool isUpdate;

    private void Update()
    {
        if (this.isUpdate)
        {
            this.PropsTraverse();
            this.isUpdate = false;
        }
    }

    /// <summary>
    /// Loads the sprites and sets the draw order, then refreshes the surrounding same-ID bricks so
    /// this brick and its neighbours account for each other.
    /// </summary>
    protected override void Init()
    {
        base.Init();

        this.spriteRenderer = transform.GetComponent<SpriteRenderer>();

        // Random.Range with int arguments excludes the upper bound. Range(1, 5) yields 1 to 4,
        // Range(5, 9) yields 5 to 8 and Range(9, 13) yields 9 to 12, so the shades use separate
        // index bands.
        this.spriteHorizontal = BrickResources.HorizontalBrickResources(UnityEngine.Random.Range(1, 5));
        this.spriteInit = BrickResources.InitBrickResources(UnityEngine.Random.Range(1, 5));
        this.spriteInitDarkColor = BrickResources.InitBrickResources(UnityEngine.Random.Range(5, 9));
        this.spriteInitMaxDarkColor = BrickResources.InitBrickResources(UnityEngine.Random.Range(9, 13));

        // The head and downmost indices are fixed, while the middle stump draws 4 to 7 from
        // Range(4, 8).
        this.spriteHeadStump = BrickResources.VerticalBrickResources(1);
        this.spriteHeadStumpDarkColor = BrickResources.VerticalBrickResources(2);
        this.spriteHeadMaxDarkColor = BrickResources.VerticalBrickResources(3);
        this.spriteMiddleStump = BrickResources.VerticalBrickResources(UnityEngine.Random.Range(4, 8));
        this.spriteDownmostStump = BrickResources.VerticalBrickResources(8);

        this.PropHierarchy();

        // Refreshes the window, including this brick when EditMesh returns it for its own cell.
        this.UpdateBrick(this.mScenePos);

        // If no refresh assigned a sprite, the brick falls back to a head stump so it still shows
        // something.
        if (this.spriteRenderer.sprite == null)
        {
            this.spriteRenderer.sprite = this.spriteHeadStump;
            this.verticalGrassPieceColorType = VerticalGrassPieceType.HeadStump;
        }
    }

    /// <summary>
    /// Refreshes the window after the base call. OnChanged then refreshes it again now and in the
    /// deferred coroutine.
    /// </summary>
    public override void DestroyItem()
    {
        base.DestroyItem();
        this.UpdateBrick(this.mScenePos);
        OnChanged();
    }

    /// <summary>
    /// Work happens only on a real move. mScenePos is set before PropHierarchy, PropsTraverse and
    /// UpdateBrick so they read the new cell, and base.SetPos runs either way.
    /// </summary>
    public override void SetPos(Vector2 pos)
    {
        if (this.mScenePos != pos)
        {
            this.mScenePos = pos;

            this.PropHierarchy();
            this.PropsTraverse();
            this.UpdateBrick(pos);
        }

        base.SetPos(pos);
    }

    /// <summary>
    /// 实时更新方块。
    /// </summary>
    public void UpdateBrick(Vector2 pos)
    {
        float x = pos.x;
        float y = pos.y;

        // The window spans x - 2 to x + 4 and y + 2 down to y - 4. For pos (0, 0) it runs from
        // (-2, 2) to (4, -4). Within a column the brick above is refreshed before the one below
        // reads it.
        for (int i = 0; i < 7; i = i + 1)//x轴
        {
            for (int j = 0; j < 7; j = j + 1)//y轴
            {
                var brickPos = new Vector2(x - 2 + i, y + 2 - j);
                var item = EditMesh.Instance.GetSceneItemOne(brickPos);
                // Only items sharing this brick's ID are refreshed.
                if (item != null && item.ID == this.ID)
                {
                    (item as GrassPieceArithmetic).PropsTraverse();
                }

            }
        }
    }

    /// <summary>
    /// Refreshes the draw order, this brick and the window at once.
    /// </summary>
    public override void OnChanged()
    {
        base.OnChanged();
        this.PropHierarchy();
        this.PropsTraverse();
        this.UpdateBrick(this.mScenePos);
        // Runs the window refresh again in the coroutine from HTimer.FrameNext, re-reading the
        // grid after this call returns.
        this.StartCoroutine(HTimer.FrameNext(() =>
        {
            this.UpdateBrick(this.mScenePos);
        }));
    }

    /// <summary>
    /// 遍历详细判断上下左右方块放置情况。
    /// </summary>
    public void PropsTraverse()
    {
        // Each neighbour is 1 (empty or another ID) or 2 (same ID), and the 16 branches cover
        // every up, down, left, right combination once, so exactly one runs.
        if (TrueOrFalse(1, 1, 1, 1)) //\\  孤立的方块
        {
            this.spriteRenderer.sprite = this.GrassPieceSprite(0);
        }
        else if (TrueOrFalse(2, 2, 2, 2))//#方块上下左右都有方块
        {
            GrassPieceAltitudeVariation();
        }


            else if (TrueOrFalse(1, 1, 1, 2))// | [] 方块右边有方块 上下左都没有
            {
            // Side-only neighbours give the horizontal sprite and reset the brick to Init and
            // None, so a brick below treats it as a stack top.
            this.spriteRenderer.sprite = this.spriteHorizontal;
            this.grassPieceColorType = GrassPieceColorType.Init;
            this.verticalGrassPieceColorType = VerticalGrassPieceType.None;
        }
        else if (TrueOrFalse(1, 1, 2, 1))// [] |方块左边有方块 上下右都没有
        {
            this.spriteRenderer.sprite = this.spriteHorizontal;
            this.grassPieceColorType = GrassPieceColorType.Init;
            this.verticalGrassPieceColorType = VerticalGrassPieceType.None;
        }
        else if (TrueOrFalse(2, 1, 1, 1))// -  [] 方块上面有方块 下左右都没有
        {
            // Only the brick above shares the ID, and its role decides between a stack and a
            // stump.
            GrassPieceORVerticalGrassPiece(Vector2.up);
        }
        else if (TrueOrFalse(1, 2, 1, 1))//  [] 方块下方有方块 上左右都没有
        {
            GrassPieceORVerticalGrassPiece(Vector2.down);
        }
        else if (TrueOrFalse(2, 2, 1, 1))// [] - 方块上下都有方块  左右没有
        {
            // Same-ID bricks above and below with none beside form a vertical column.
            VerticalGrassPieceAltitudeVariation();
        }
        else if (TrueOrFalse(1, 1, 2, 2))// |[]|  方块左右有方块  上下没有
        {
            this.spriteRenderer.sprite = this.spriteHorizontal;
            this.grassPieceColorType = GrassPieceColorType.Init;
            this.verticalGrassPieceColorType = VerticalGrassPieceType.None;
        }
        else if (TrueOrFalse(1, 2, 1, 2))// |[]方块右边和下边有方块  上左无 
        {
            // This and every later branch has a vertical and a horizontal neighbour, and each one
            // shades by the brick above.
            GrassPieceAltitudeVariation();
        }
        else if (TrueOrFalse(1, 2, 2, 1))// []| 方块左下有方块  右上无
        {
            GrassPieceAltitudeVariation();
        }
        else if (TrueOrFalse(2, 1, 2, 1))// |[] 方块左上有方块  右下无
        {
            GrassPieceAltitudeVariation();
        }
        else if (TrueOrFalse(2, 1, 1, 2))//[]| 方块右上有方块  左下无
        {
            GrassPieceAltitudeVariation();
        }
        else if (TrueOrFalse(1, 2, 2, 2))// []|| 只有上边无
        {
            GrassPieceAltitudeVariation();
        }
        else if (TrueOrFalse(2, 1, 2, 2))// |[]| 只有下边无     
        {
            GrassPieceAltitudeVariation();
        }
        else if (TrueOrFalse(2, 2, 1, 2))//  -[]| 只有左边无 
        {
            GrassPieceAltitudeVariation();
        }
        else if (TrueOrFalse(2, 2, 2, 1))//  |[]- 只有右边无
        {
            GrassPieceAltitudeVariation();
        }

    }

    /// <summary>
    /// 判断是草堆还是竖着的草堆（上左右下）。
    /// </summary>
    public void GrassPieceORVerticalGrassPiece(Vector2 vector)
    {
        // Reached only after Judged found a same-ID brick in this direction.
        var grassPiece = EditMesh.Instance.GetSceneItemOne(this.mScenePos + vector);
        GrassPieceArithmetic vertical = grassPiece.GetComponent<GrassPieceArithmetic>();
        var verticalGrassPiece = vertical.verticalGrassPieceColorType;

        // A plain neighbour makes this brick part of a shaded stack.
        if (verticalGrassPiece != VerticalGrassPieceType.None)
        {
            // On top of a DownmostStump brick, this brick becomes a plain Init piece.
            if (verticalGrassPiece == VerticalGrassPieceType.DownmostStump && vector == Vector2.down)
            {
                spriteRenderer.sprite = spriteInit;
                this.grassPieceColorType = GrassPieceColorType.Init;
                this.verticalGrassPieceColorType = VerticalGrassPieceType.None;
            }
            else if (vector == Vector2.up)
            {
                // A stump above makes this brick the bottom of the column.
                spriteRenderer.sprite = this.VerticalGrassPieceSprite(2);
            }
            else
            {
                // Here the brick below is a head or middle stump.
                VerticalGrassPieceAltitudeVariation();
            }
        }
        else
        {
            GrassPieceAltitudeVariation();
        }
    }

    /// <summary>
    /// 变高竖草堆。
    /// </summary>
    public void VerticalGrassPieceAltitudeVariation()
    {
        // Takes the stump role from the same-ID brick above. With no item above, the brick is a
        // head stump.
        if (EditMesh.Instance.GetSceneItemOne(this.mScenePos + Vector2.up) != null)
        {
            SceneItemBase item = EditMesh.Instance.GetSceneItemOne(this.mScenePos + Vector2.up);
            if (item.ID == ID)
            {
                var vertical = item.GetComponent<GrassPieceArithmetic>();
                var verticalGrassPiece = vertical.verticalGrassPieceColorType;

                var colorAbove = vertical.grassPieceColorType;
                switch (verticalGrassPiece)
                {
                    // A plain piece above starts a column here, marked HeadStump, with the head
                    // shade picked from that piece's colour.
                    case VerticalGrassPieceType.None:
                        switch (colorAbove + 1)
                        {
                            case GrassPieceColorType.Init:
                                this.spriteRenderer.sprite = this.spriteHeadStump;
                                this.verticalGrassPieceColorType = VerticalGrassPieceType.HeadStump;
                                break;
                            case GrassPieceColorType.DarkColor:
                                this.spriteRenderer.sprite = this.spriteHeadStumpDarkColor;
                                this.verticalGrassPieceColorType = VerticalGrassPieceType.HeadStump;
                                break;
                            case GrassPieceColorType.MaxDarkColor:
                                this.spriteRenderer.sprite = this.spriteHeadMaxDarkColor;
                                this.verticalGrassPieceColorType = VerticalGrassPieceType.HeadStump;
                                break;
                        }
                        break;
                    // Any stump above makes this brick a middle stump.
                    case VerticalGrassPieceType.HeadStump:
                        this.spriteRenderer.sprite = this.VerticalGrassPieceSprite(1);
                        break;
                    case VerticalGrassPieceType.MiddleStump:
                        this.spriteRenderer.sprite = this.VerticalGrassPieceSprite(1);
                        break;
                    case VerticalGrassPieceType.DownmostStump:
                        this.spriteRenderer.sprite = this.VerticalGrassPieceSprite(1);
                        break;
                    default:
                        break;
                }
            }

            // This runs even when the item above has another ID. A DownmostStump below swaps the
            // sprite but keeps the recorded role.
            if (EditMesh.Instance.GetSceneItemOne(this.mScenePos + Vector2.down) != null)
            {
                SceneItemBase itemBelow = EditMesh.Instance.GetSceneItemOne(this.mScenePos + Vector2.down);
                if (itemBelow.ID == ID)
                {
                    var brickBelow = itemBelow.GetComponent<GrassPieceArithmetic>();
                    var verticalDown = brickBelow.verticalGrassPieceColorType;
                    if (verticalDown == VerticalGrassPieceType.DownmostStump)
                    {
                        spriteRenderer.sprite = this.spriteDownmostStump;
                    }
                }
            }
        }
        else
        {
            this.spriteRenderer.sprite = this.spriteHeadStump;
            this.verticalGrassPieceColorType = VerticalGrassPieceType.HeadStump;
        }
    }

    /// <summary>
    /// 竖着草堆的图片刷新。
    /// </summary>
    public Sprite VerticalGrassPieceSprite(int number)
    {
        // Case 1 gives the middle stump and case 2 the downmost stump sprite.
        switch (number)
        {
            case 1:
                this.sprite = this.spriteMiddleStump;
                this.verticalGrassPieceColorType = VerticalGrassPieceType.MiddleStump;
                break;
            case 2:
                this.sprite = this.spriteDownmostStump;
                this.verticalGrassPieceColorType = VerticalGrassPieceType.MiddleStump;
                break;
        }

        return this.sprite;
    }

    /// <summary>
    /// 变高草堆（包含下草堆判断）。
    /// </summary>
    public void GrassPieceAltitudeVariation()
    {
        // Shades one step darker than a same-ID plain piece above, stopping at the darkest.
        // Otherwise the brick gets the lightest sprite.
        if (EditMesh.Instance.GetSceneItemOne(this.mScenePos + Vector2.up) != null)
        {
            SceneItemBase itemAbove = EditMesh.Instance.GetSceneItemOne(this.mScenePos + Vector2.up);
            if (itemAbove.ID == ID)
            {
                var grass = itemAbove.GetComponent<GrassPieceArithmetic>();
                var colorAbove = grass.grassPieceColorType;
                var verticalGrassPieceUp = grass.verticalGrassPieceColorType;
                // Only a plain piece or a DownmostStump above continues the stack.
                if (verticalGrassPieceUp == VerticalGrassPieceType.None || verticalGrassPieceUp == VerticalGrassPieceType.DownmostStump)
                {
                    // In a column of three, the top brick gets spriteInit, the middle gets
                    // spriteInitDarkColor, and the bottom and any lower brick get
                    // spriteInitMaxDarkColor.
                    switch (colorAbove)
                    {
                        case GrassPieceColorType.Init:
                            this.spriteRenderer.sprite = this.GrassPieceSprite(1);
                            break;
                        case GrassPieceColorType.DarkColor:
                            this.spriteRenderer.sprite = this.GrassPieceSprite(2);
                            break;
                        case GrassPieceColorType.MaxDarkColor:
                            this.spriteRenderer.sprite = this.GrassPieceSprite(2);
                            break;
                    }
                }
                else
                {
                    // Under a head or middle stump, the brick shows the plain sprite but is marked
                    // DownmostStump for its neighbours to read.
                    this.spriteRenderer.sprite = this.spriteInit;
                    this.grassPieceColorType = GrassPieceColorType.Init;
                    this.verticalGrassPieceColorType = VerticalGrassPieceType.DownmostStump;
                }
            }
            else
            {
                // An item of another ID above counts as empty.
                this.spriteRenderer.sprite = this.GrassPieceSprite(0);
            }
        }
        else
        {
            this.spriteRenderer.sprite = this.GrassPieceSprite(0);
        }
    }

    /// <summary>
    /// 草堆的图片刷新。
    /// </summary>
    public Sprite GrassPieceSprite(int number)
    {
        // Each case resets the role to None: 0 is spriteInit, 1 spriteInitDarkColor, 2
        // spriteInitMaxDarkColor.
        switch (number)
        {
            case 0:
                this.sprite = this.spriteInit;
                this.grassPieceColorType = GrassPieceColorType.Init;
                this.verticalGrassPieceColorType = VerticalGrassPieceType.None;
                break;
            case 1:
                this.sprite = this.spriteInitDarkColor;
                this.grassPieceColorType = GrassPieceColorType.DarkColor;
                this.verticalGrassPieceColorType = VerticalGrassPieceType.None;
                break;
            case 2:
                this.sprite = this.spriteInitMaxDarkColor;
                this.grassPieceColorType = GrassPieceColorType.DarkColor;
                this.verticalGrassPieceColorType = VerticalGrassPieceType.None;
                break;
        }

        return this.sprite;
    }

    /// <summary>
    /// 判断方块放置的标志（1为没有放置，2为有方块）。
    /// </summary>
    public int Judged(Vector2 vector)
    {
        // Returns 2 exactly when the neighbour shares this brick's ID, and 1 otherwise.
        var item = EditMesh.Instance.GetSceneItemOne(this.mScenePos + vector);
        if (item == null || item.ID != ID)
        {
            this.numberBrick = 1;
        }
        else if (item != null && item.ID == ID)
        {
            this.numberBrick = 2;
        }

        return this.numberBrick;
    }

    /// <summary>
    /// 上下左右的判断是否正确。
    /// </summary>
    public bool TrueOrFalse(int up, int down, int left, int right)
    {
        // The first mismatch ends the chain, skipping the remaining lookups.
        return Judged(Vector2.up) == up &&
                 Judged(Vector2.down) == down &&
                 Judged(Vector2.left) == left &&
                 Judged(Vector2.right) == right;
    }

    public void PropHierarchy()
    {
        // Bricks higher up or further left get a larger order and draw on top. For mScenePos (2,
        // 4) the order is -2 + 4 - 200 = -198.
        float coordinateX = -this.mScenePos.x;
        float coordinateY = this.mScenePos.y;
        float number = coordinateX + coordinateY - 200;
        if (this.spriteRenderer != null)
        {
            // int.Parse reads the float's text, so the result must be a whole number.
            this.spriteRenderer.sortingOrder = int.Parse(number.ToString());
        }
    }
}

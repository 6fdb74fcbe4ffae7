/*
 * Picks each desert brick's sprite from the bricks around it on the EditMesh grid, so touching
 * bricks of the same ID render as horizontal runs, shaded stacks or vertical stumps. Init loads a
 * random set of sprite variants for the brick. PropsTraverse then reads the four neighbours
 * through TrueOrFalse and Judged and routes to GrassPieceAltitudeVariation,
 * VerticalGrassPieceAltitudeVariation or GrassPieceORVerticalGrassPiece. Those methods read the
 * public grassPieceColorType and verticalGrassPieceColorType of the brick above or below, so a
 * result depends on that neighbour having been refreshed first. UpdateBrick re-runs PropsTraverse
 * over a 7 by 7 window, and Init, SetPos, OnChanged and DestroyItem all call it.
 */
using System;
using UnityEngine;
using Spine.Unity;

public class DesertBrickArithmentic : SceneItemBase
{
    /// <summary>
    /// Init replaces this with the SpriteRenderer on this object. Every sprite choice below writes
    /// to it, and PropHierarchy skips the sorting update while it is null.
    /// </summary>
    public SpriteRenderer spriteRenderer;

    /// <summary>
    /// Init picks these variants once per brick, and every refresh reuses them, so two bricks in
    /// the same role can show different variants.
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
    /// Scratch slot that GrassPieceSprite and VerticalGrassPieceSprite fill and return. A number
    /// they do not handle returns whatever this last held.
    /// </summary>
    private Sprite sprite;

    /// <summary>
    /// Scratch result of Judged, overwritten on each call; after any call it holds 1 or 2.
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
        /// None marks a plain piece. Neighbours test for None and DownmostStump to decide whether
        /// the brick below continues a shaded stack or a stump column.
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
    /// Loads the sprites and sets the draw order, then refreshes the same-ID bricks around this
    /// cell so that both this brick and its neighbours account for it.
    /// </summary>
    protected override void Init()
    {
        base.Init();

        this.spriteRenderer = transform.GetComponent<SpriteRenderer>();

        // UnityEngine.Random.Range with int arguments excludes the upper bound. Range(1, 3) yields
        // 1 or 2, Range(3, 5) yields 3 or 4 and Range(5, 7) yields 5 or 6, so each shade draws
        // from its own pair of indices.
        this.spriteHorizontal = BrickResources.DesertHorizontalBrickResources(UnityEngine.Random.Range(1, 3));
        this.spriteInit = BrickResources.DesertInitBrickResources(UnityEngine.Random.Range(1, 3));
        this.spriteInitDarkColor = BrickResources.DesertInitBrickResources(UnityEngine.Random.Range(3, 5));
        this.spriteInitMaxDarkColor = BrickResources.DesertInitBrickResources(UnityEngine.Random.Range(5, 7));

        // The head and downmost stump indices are fixed, while the middle stump draws 2 or 3 from
        // Range(2, 4).
        this.spriteHeadStump = BrickResources.DesertVerticalBrickResources(1);
        this.spriteHeadStumpDarkColor = BrickResources.DesertVerticalBrickResources(2);
        this.spriteHeadMaxDarkColor = BrickResources.DesertVerticalBrickResources(3);
        this.spriteMiddleStump = BrickResources.DesertVerticalBrickResources(UnityEngine.Random.Range(2, 4));
        this.spriteDownmostStump = BrickResources.DesertVerticalBrickResources(2);

        this.PropHierarchy();

        // Re-runs PropsTraverse on every same-ID brick in the window, which includes this brick
        // whenever EditMesh returns it for its own cell.
        this.UpdateBrick(this.mScenePos);

        // If no refresh assigned a sprite, for example when EditMesh does not return this brick at
        // its own cell, the brick falls back to a head stump so it still shows something.
        if (this.spriteRenderer.sprite == null)
        {
            this.spriteRenderer.sprite = this.spriteHeadStump;
            this.verticalGrassPieceColorType = VerticalGrassPieceType.HeadStump;
        }
    }

    /// <summary>
    /// After the base call this refreshes the window around the brick's cell. OnChanged then
    /// refreshes it again immediately and once more in the deferred coroutine.
    /// </summary>
    public override void DestroyItem()
    {
        base.DestroyItem();
        this.UpdateBrick(this.mScenePos);
        OnChanged();
    }

    /// <summary>
    /// Only a real move does work here. mScenePos is set first so that PropHierarchy, PropsTraverse
    /// and UpdateBrick all read the new cell, and base.SetPos runs in both cases.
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

        // i covers x - 2 to x + 4 and j runs from y + 2 down to y - 4, so for pos (10, 10) the
        // first cell is (8, 12) and the last is (14, 6). Each column is visited top to bottom, so
        // a brick above is refreshed before the brick below reads its state.
        for (int i = 0; i < 7; i = i + 1)//x轴
        {
            for (int j = 0; j < 7; j = j + 1)//y轴
            {
                var brickPos = new Vector2(x - 2 + i, y + 2 - j);
                var item = EditMesh.Instance.GetSceneItemOne(brickPos);
                // Only items sharing this brick's ID are refreshed; other items in the window are
                // left alone.
                if (item != null && item.ID == this.ID)
                {
                    (item as DesertBrickArithmentic).PropsTraverse();
                }
            }
        }
    }

    /// <summary>
    /// Updates the draw order, this brick's sprite and the surrounding window right away.
    /// </summary>
    public override void OnChanged()
    {
        base.OnChanged();
        this.PropHierarchy();
        this.PropsTraverse();
        this.UpdateBrick(this.mScenePos);
        // Repeats the window refresh inside the coroutine from HTimer.FrameNext, so the grid is
        // read a second time after this call returns.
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
        // Judged returns only 1 (empty or another ID) or 2 (same ID). The branches below list all
        // 16 up, down, left, right combinations once each, so exactly one branch runs. Each test
        // re-queries the grid, up to four lookups.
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
            // With neighbours only to the side, the brick uses the horizontal sprite and is reset
            // to Init and None. A brick below then treats it as the top of a plain stack.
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
            // Only the cell above holds a same-ID brick. GrassPieceORVerticalGrassPiece uses that
            // brick's role to choose between a stack and a stump.
            GrassPieceORVerticalGrassPiece(Vector2.up);
        }
        else if (TrueOrFalse(1, 2, 1, 1))//  [] 方块下方有方块 上左右都没有
        {
            GrassPieceORVerticalGrassPiece(Vector2.down);
        }
        else if (TrueOrFalse(2, 2, 1, 1))// [] - 方块上下都有方块  左右没有
        {
            // Bricks above and below but none beside form a vertical column.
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
            // This branch and every one after it, like the fully surrounded case, has at least one
            // vertical and one horizontal neighbour, and all of them shade by the brick above.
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
        // PropsTraverse calls this only after Judged found a same-ID brick in this direction, so
        // the lookup is expected to return an item.
        var grassPiece = EditMesh.Instance.GetSceneItemOne(this.mScenePos + vector);
        DesertBrickArithmentic vertical = grassPiece.GetComponent<DesertBrickArithmentic>();
        var verticalGrassPiece = vertical.verticalGrassPieceColorType;

        // A plain neighbour (None) makes this brick shade as part of a stack.
        if (verticalGrassPiece != VerticalGrassPieceType.None)
        {
            // A brick that sits on top of one marked DownmostStump becomes a plain Init piece.
            if (verticalGrassPiece == VerticalGrassPieceType.DownmostStump && vector == Vector2.down)
            {
                spriteRenderer.sprite = spriteInit;
                this.grassPieceColorType = GrassPieceColorType.Init;
                this.verticalGrassPieceColorType = VerticalGrassPieceType.None;
            }
            else if (vector == Vector2.up)
            {
                // With only a stump above, this brick closes the column with the downmost stump
                // sprite.
                spriteRenderer.sprite = this.VerticalGrassPieceSprite(2);
            }
            else
            {
                // Here the brick below is a head or middle stump, and the column rules pick the
                // sprite.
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
        // Picks a stump sprite from the same-ID brick above. With no item above at all, the brick
        // becomes a head stump.
        if (EditMesh.Instance.GetSceneItemOne(this.mScenePos + Vector2.up) != null)
        {
            SceneItemBase item = EditMesh.Instance.GetSceneItemOne(this.mScenePos + Vector2.up);
            if (item.ID == ID)
            {
                var vertical = item.GetComponent<DesertBrickArithmentic>();
                var verticalGrassPiece = vertical.verticalGrassPieceColorType;

                var colorAbove = vertical.grassPieceColorType;
                switch (verticalGrassPiece)
                {
                    // A plain piece above starts a new column here, marked HeadStump, with the
                    // head sprite's shade chosen from that piece's colour.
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
                    // A stump of any kind above makes this brick a middle stump.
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

            // This check also runs when the item above has another ID. A DownmostStump below swaps
            // in the downmost stump sprite without changing this brick's recorded role.
            if (EditMesh.Instance.GetSceneItemOne(this.mScenePos + Vector2.down) != null)
            {
                SceneItemBase itemBelow = EditMesh.Instance.GetSceneItemOne(this.mScenePos + Vector2.down);
                if (itemBelow.ID == ID)
                {
                    var brickBelow = itemBelow.GetComponent<DesertBrickArithmentic>();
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
        // Case 1 gives the middle stump sprite and case 2 the downmost stump sprite. The caller
        // assigns the returned sprite to the renderer.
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
        // Shades this brick one step darker than a same-ID plain piece above it, stopping at the
        // darkest sprite. Any other item above, or none, gives the lightest sprite.
        if (EditMesh.Instance.GetSceneItemOne(this.mScenePos + Vector2.up) != null)
        {
            SceneItemBase itemAbove = EditMesh.Instance.GetSceneItemOne(this.mScenePos + Vector2.up);
            if (itemAbove.ID == ID)
            {
                var grass = itemAbove.GetComponent<DesertBrickArithmentic>();
                var colorAbove = grass.grassPieceColorType;
                var verticalGrassPieceUp = grass.verticalGrassPieceColorType;
                // Only a plain piece, or a brick marked DownmostStump, above continues a shaded
                // stack.
                if (verticalGrassPieceUp == VerticalGrassPieceType.None || verticalGrassPieceUp == VerticalGrassPieceType.DownmostStump)
                {
                    // In a column of three, the top brick has nothing above and gets spriteInit
                    // (Init). The middle brick reads Init and gets spriteInitDarkColor
                    // (DarkColor). The bottom brick reads DarkColor and gets
                    // spriteInitMaxDarkColor, as does any brick lower still.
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
                    // DownmostStump, which the bricks above and below it read when choosing
                    // theirs.
                    this.spriteRenderer.sprite = this.spriteInit;
                    this.grassPieceColorType = GrassPieceColorType.Init;
                    this.verticalGrassPieceColorType = VerticalGrassPieceType.DownmostStump;
                }
            }
            else
            {
                // A different item above counts the same as an empty cell, so a new stack starts
                // here.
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
        // Each case resets the role to None: 0 gives spriteInit, 1 spriteInitDarkColor and 2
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
        // The else branch always holds when the first test fails, so this returns 2 exactly when
        // the neighbour shares this brick's ID.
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
        // The && chain stops at the first mismatch, so a failed up test skips the other three
        // lookups.
        return Judged(Vector2.up) == up &&
                 Judged(Vector2.down) == down &&
                 Judged(Vector2.left) == left &&
                 Judged(Vector2.right) == right;
    }

    public void PropHierarchy()
    {
        // A brick higher up or further left gets a larger order and draws over the bricks below
        // and to the right of it. For mScenePos (3, 5) the order is -3 + 5 - 200 = -198.
        float coordinateX = -this.mScenePos.x;
        float coordinateY = this.mScenePos.y;
        float number = coordinateX + coordinateY - 200;
        if (this.spriteRenderer != null)
        {
            // int.Parse reads the float's text, so it expects a whole-number result such as -198.
            this.spriteRenderer.sortingOrder = int.Parse(number.ToString());
        }
    }
}

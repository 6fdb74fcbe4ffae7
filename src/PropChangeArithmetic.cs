/*
 * Chooses the sprite for a grass block placed on the edit grid, from which of its four neighbours
 * hold a block with the same ID and from the state stored on those neighbours. Each instance picks
 * random sprite variants in Init. It then recomputes the same-ID blocks in the 5x5 area around it
 * whenever it is placed, moved, changed, destroyed or reset. PropsTraverse sorts the neighbour
 * pattern into one of the layout cases. The chosen case reads the block above or below to pick a
 * plain shade or a vertical stump piece, and records the result in grassPieceColorType and
 * verticalGrassPieceColorType. Neighbours read these two fields in turn, so the order of updates
 * matters.
 */
using UnityEngine;

public class PropChangeArithmetic : SceneItemBase {

    public SpriteRenderer spriteRenderer;

    //是否在遍历中
    bool isTraversalLocation = false;

    /// <summary>
    /// Sprite for a block whose horizontal neighbours match, as chosen in PropsTraverse.
    /// </summary>
    Sprite spriteHorizontal;

    /// <summary>
    /// 草坯
    /// </summary>
    Sprite spriteInit;

    /// <summary>
    /// 稍微暗一点的草坯
    /// </summary>
    Sprite spriteInitDarkColor;

    /// <summary>
    /// 最暗颜色的草坯
    /// </summary>
    Sprite spriteInitMaxDarkColor;

    /// <summary>
    /// 矮头型的草墩
    /// </summary>
    Sprite spriteHeadStump;

    /// <summary>
    /// 矮头型的草墩
    /// </summary>
    Sprite spriteHeadStumpDarkColor;

    /// <summary>
    /// 矮头型的草墩
    /// </summary>
    Sprite spriteHeadMaxDarkColor;

    /// <summary>
    /// 中间型草墩
    /// </summary>
    Sprite spriteMiddleStump;

    /// <summary>
    /// 低头类型的草墩
    /// </summary>
    Sprite spriteDownmostStump;

    Sprite sprite;

    /// <summary>
    /// Scratch result of Judged; it is overwritten on every call, so it carries nothing between
    /// calls.
    /// </summary>
    int numberBrick = 0;


    


    /// <summary>
    /// Shade this block last chose; the block below reads it to pick its own darker shade.
    /// </summary>
    public GrassPieceColorType grassPieceColorType;

    /// <summary>
    /// Vertical stump role this block last chose; None means it is drawn as a plain shaded piece,
    /// and neighbours branch on it.
    /// </summary>
    public VerticalGrassPieceType verticalGrassPieceColorType;


    #region 枚举的枚举

    public enum GrassPieceColorType {
        Init,
        DarkColor,
        MaxDarkColor,
        None
    }

    public enum VerticalGrassPieceType {
        None,
        HeadStump,
        MiddleStump,
        DownmostStump
    }

    #endregion


    #region 系统的属性方法


    protected override void Init() {
        base.Init();
        spriteRenderer = GetComponent<SpriteRenderer>();
        // Random.Range with int bounds excludes the upper bound, so this picks variant 1 to 4, the
        // next two 5 to 8 and 9 to 12, and the middle stump 4 to 7.
        spriteHorizontal = BrickResources.HorizontalBrickResources(Random.Range(1, 5));
        spriteInit = BrickResources.InitBrickResources(Random.Range(1, 5));
        spriteInitDarkColor = BrickResources.InitBrickResources(Random.Range(5, 9));
        spriteInitMaxDarkColor = BrickResources.InitBrickResources(Random.Range(9, 13));
        spriteHeadStump = BrickResources.VerticalBrickResources(1);
        spriteHeadStumpDarkColor = BrickResources.VerticalBrickResources(2);
        spriteHeadMaxDarkColor = BrickResources.VerticalBrickResources(3);
        spriteMiddleStump = BrickResources.VerticalBrickResources(Random.Range(4, 8));
        spriteDownmostStump = BrickResources.VerticalBrickResources(8);
        // Sorting must be set before the neighbourhood refresh so that this block draws correctly
        // once it is visible.
        PropHierarchy();
        UpdateBrick(mScenePos);
    }

    #endregion


    public override void DestroyItem() {
        base.DestroyItem();
        UpdateBrick(mScenePos);
    }
 
    /// <summary>
    /// 设置坐标
    /// </summary>
    /// <param name="pos"></param>
    public override void SetPos( Vector2 pos ) {
        // Runs only on a real move; mScenePos is assigned first because the layout code reads
        // neighbours relative to it.
        if (this.mScenePos != pos) {
            mScenePos = pos;
            //再次摆放后，改变同色积木贴图
            PropHierarchy();
            PropsTraverse();
            UpdateBrick(pos);
        }
        base.SetPos(pos);
    }

    /// <summary>
    /// 修改积木状态
    /// </summary>
    /// <param name="pos"></param>
    public void UpdateBrick( Vector2 pos ) {
        float posx = pos.x;
        float posy = pos.y;
        //遍历周边方块，有相同id就会更新方块图片（左上至右下）
        for (int x = 0; x < 5; x++) {
            for (int y = 0; y < 5; y++) {
                // Offsets run from (-2, 2) to (2, -2) and include this block itself. Each column
                // is visited top to bottom, so a block above is recomputed before the block below
                // reads its state.
                SceneItemBase item = EditMesh.Instance.GetSceneItemOne(new Vector2(posx, posy) + new Vector2(-2 + x, 2 - y));
                if (item != null && item.ID == ID) {
                    (item as PropChangeArithmetic).PropsTraverse();
                }
            }
        }
        
    }

    /// <summary>
    /// 值改变
    /// </summary>
    public override void OnChanged() {
        // Recomputes sorting, its own sprite and then its neighbourhood, in the same order as
        // SetPos.
        base.OnChanged();
        PropHierarchy();
        PropsTraverse();
        UpdateBrick(mScenePos);
    }

    /// <summary>
    /// 复杂的遍历（里面套着 遍历）
    /// </summary>
    public void PropsTraverse() {
        #region 方块积木

            #region 横板草
            // 左右上下都为空时
            if (TrueOrFalse(1, 1, 1, 1)) {
                // The sixteen patterns below, given as (up, down, left, right) with 1 for other or
                // empty and 2 for same ID, cover every combination, so exactly one branch runs.
                spriteRenderer.sprite = GrassPieceSprite(0);
                return;
            }
            // 上下左右都相同时
            if (TrueOrFalse(2, 2, 2, 2)) {
                // Fully surrounded blocks take a shade one step darker than the block above,
                // through GrassPieceAltitudeVariation.
                GrassPieceAltitudeVariation();
                return;
            }

            // 只右侧相同时
            if (TrueOrFalse(1, 1, 1, 2)) {
                // Blocks with only horizontal matches use the horizontal sprite and reset their
                // shade to Init.
                spriteRenderer.sprite = spriteHorizontal;
                grassPieceColorType = GrassPieceColorType.Init;
                return;
            }
            // 只左侧相同时
            if (TrueOrFalse(1, 1, 2, 1)) {
                spriteRenderer.sprite = spriteHorizontal;
                grassPieceColorType = GrassPieceColorType.Init;
                return;
            }
            #endregion

            #region 竖着的草坯
            // 只上侧相同时
            if ( TrueOrFalse( 2, 1, 1, 1 ) ) {
                // Exactly one vertical neighbour matches here, so the lookup inside
                // GrassPieceORVerticalGrassPiece always finds an item.
                GrassPieceORVerticalGrassPiece(Vector2.up);
                return;
            }
            // 只下侧相同时
            if ( TrueOrFalse( 1, 2, 1, 1 ) ) {
                GrassPieceORVerticalGrassPiece(Vector2.down);
                return;
            }
            // 上下同时相同时
            if ( TrueOrFalse( 2, 2, 1, 1 ) ) {
                // Matches above and below but none at the sides form a vertical stump column.
                VerticalGrassPieceAltitudeVariation();
                return;
            }
            #endregion

            #region 某方向的一片
            // 右下相同时
            if ( TrueOrFalse(1,1,2,2)) {
                // Both sides match but neither vertical neighbour does, which gives the same
                // horizontal piece as a single side match.
                spriteRenderer.sprite = spriteHorizontal;
                grassPieceColorType = GrassPieceColorType.Init;
                return;
            }
            // 左下相同时
            if (TrueOrFalse(1,2,1,2)) {
                // Every remaining pattern has at least one side match plus a vertical match, and
                // it is shaded from the block above.
                GrassPieceAltitudeVariation();
                return;
            }
            // 下右相同时
            if (TrueOrFalse(1,2,2,1)) {
                GrassPieceAltitudeVariation();
                return;
            }
            // 右上相同时
            if (TrueOrFalse(2,1,2,1)) {
                GrassPieceAltitudeVariation();
                return;
            }
            // 左上相同时
            if (TrueOrFalse(2,1,1,2)) {
                GrassPieceAltitudeVariation();
                return;
            }
            // 左下右相同时
            if (TrueOrFalse(1,2,2,2)) {
                GrassPieceAltitudeVariation();
                return;
            }
            // 右上下相同时
            if (TrueOrFalse(2,1,2,2)) {
                GrassPieceAltitudeVariation();
                return;
            }
            // 左上右相同时
            if (TrueOrFalse(2,2,1,2)) {
                GrassPieceAltitudeVariation();
                return;
            }
            // 左右上相同时
            if (TrueOrFalse(2,2,2,1)) {
                GrassPieceAltitudeVariation();
                return;
            }
            #endregion

            #endregion
    }


    /// <summary>
    /// 与积木上下作判断
    /// </summary>
    public void GrassPieceORVerticalGrassPiece( Vector2 vector ) {
        // Only called from PropsTraverse with a direction whose neighbour has this ID, so
        // sceneItemBase is not null here.
        SceneItemBase sceneItemBase = EditMesh.Instance.GetSceneItemOne(mScenePos + vector);
        PropChangeArithmetic propChangeArithmetic = sceneItemBase.GetComponent<PropChangeArithmetic>();
        VerticalGrassPieceType varticalGrassPieceColorType = propChangeArithmetic.verticalGrassPieceColorType;

        //非空时
        if ( varticalGrassPieceColorType != VerticalGrassPieceType.None ) {
            // A block sitting on a downmost stump returns to the plain piece. A block hanging
            // under any stump becomes the downmost stump sprite.
            if ( varticalGrassPieceColorType == VerticalGrassPieceType.DownmostStump && vector == Vector2.down ) {
                spriteRenderer.sprite = spriteInit;
                grassPieceColorType = GrassPieceColorType.Init;
                verticalGrassPieceColorType = VerticalGrassPieceType.None;
                return;
            }else if ( vector == Vector2.up ) {
                spriteRenderer.sprite = VerticalGrassPieceSprite(2);
                return;
            }
        } else {
            // A plain neighbour means this block is shaded as part of a solid area.
            GrassPieceAltitudeVariation();
            return;
        }
        // Reached when the matching neighbour below is a head or middle stump; this block then
        // continues the column.
        VerticalGrassPieceAltitudeVariation();
    }



    /// <summary>
    /// 销毁时更换相连接的积木
    /// </summary>
    protected override void OnReset() {
        base.OnReset();
        UpdateBrick(mScenePos);
    }

    /// <summary>
    /// 竖着的草墩（此时上下都不为空
    /// </summary>
    public void VerticalGrassPieceAltitudeVariation() {
        // The above-neighbour branch sets the stump piece first, and the check below it may then
        // override the sprite with the downmost one.
        if (EditMesh.Instance.GetSceneItemOne(mScenePos + Vector2.up) != null) {
            SceneItemBase sceneItemBase = EditMesh.Instance.GetSceneItemOne(mScenePos + Vector2.up);
            if (sceneItemBase.ID == ID) {
                PropChangeArithmetic propChangeArithmetic = sceneItemBase.GetComponent<PropChangeArithmetic>();
                VerticalGrassPieceType varticalGrassPieceColorType = propChangeArithmetic.verticalGrassPieceColorType;
                GrassPieceColorType grassPieceColorType = propChangeArithmetic.grassPieceColorType;
                switch ( varticalGrassPieceColorType ) {
                    case VerticalGrassPieceType.None: {
                        // The cases map the upper block's shade, shifted by one, to the head stump
                        // sprites.
                        switch ( (int)grassPieceColorType +1 ) {
                            case 0: {
                                spriteRenderer.sprite = spriteHeadStump;
                                verticalGrassPieceColorType = VerticalGrassPieceType.HeadStump;
                                break;
                            }
                            case 1: {
                                spriteRenderer.sprite = spriteHeadStumpDarkColor;
                                verticalGrassPieceColorType = VerticalGrassPieceType.HeadStump;
                                break;
                            }
                            case 2: {
                                spriteRenderer.sprite = spriteHeadMaxDarkColor;
                                verticalGrassPieceColorType = VerticalGrassPieceType.HeadStump;
                                break;
                            }
                        }
                    }break;
                    case VerticalGrassPieceType.HeadStump: {
                        // Under any stump this block becomes a middle piece;
                        // VerticalGrassPieceSprite(1) also records MiddleStump.
                        spriteRenderer.sprite = VerticalGrassPieceSprite(1);
                    }
                    break;
                    case VerticalGrassPieceType.MiddleStump: {
                        spriteRenderer.sprite = VerticalGrassPieceSprite(1);
                    }
                    break;
                    case VerticalGrassPieceType.DownmostStump: {
                        spriteRenderer.sprite = VerticalGrassPieceSprite(1);
                    }
                    break;
                }
            }
            if (EditMesh.Instance.GetSceneItemOne(mScenePos + Vector2.down) != null) {
                SceneItemBase item = EditMesh.Instance.GetSceneItemOne(mScenePos + Vector2.down);
                if (item.ID == ID) {
                    PropChangeArithmetic propChangeArithmetic = item.GetComponent<PropChangeArithmetic>();
                    VerticalGrassPieceType varticalGrassPieceColorType = propChangeArithmetic.verticalGrassPieceColorType;

                    if (varticalGrassPieceColorType == VerticalGrassPieceType.DownmostStump) {
                        spriteRenderer.sprite = spriteDownmostStump;
                    }
                }
            }
        } else {
            // With nothing above, the block starts a column as a head stump.
            spriteRenderer.sprite = spriteHeadStump;
            verticalGrassPieceColorType = VerticalGrassPieceType.HeadStump;
        }
    }

    /// <summary>
    /// 竖着的草坯（一片的草）根据当前积木的状态设置他的sprite
    /// </summary>
    public Sprite VerticalGrassPieceSprite( int number) {
        // Sets the shared sprite field and the vertical state, then returns the sprite; any number
        // other than 1 or 2 returns whatever sprite was last stored.
        switch (number) {
            case 1: {
                sprite = spriteMiddleStump;
                verticalGrassPieceColorType = VerticalGrassPieceType.MiddleStump;
            }
            break;
            case 2: {
                sprite = spriteDownmostStump;
                verticalGrassPieceColorType = VerticalGrassPieceType.MiddleStump;
            }
            break;
        }
        return sprite;
    }

    /// <summary>
    /// 只用这一个sprite应变出3个草坯
    /// </summary>
    public void GrassPieceAltitudeVariation() {
        if( EditMesh.Instance.GetSceneItemOne(mScenePos + Vector2.up) != null) {
            SceneItemBase sceneItemBase = EditMesh.Instance.GetSceneItemOne(mScenePos + Vector2.up);
            if (sceneItemBase.ID == ID) {
                PropChangeArithmetic propChangeArithmetic = sceneItemBase.GetComponent<PropChangeArithmetic>();
                GrassPieceColorType grassPieceColorType = propChangeArithmetic.grassPieceColorType;
                VerticalGrassPieceType varticalGrassPieceColorType = propChangeArithmetic.verticalGrassPieceColorType;
                // Darkening continues only under plain or downmost pieces. For example, under an
                // Init block this one becomes DarkColor, and under a DarkColor block it takes the
                // darkest sprite.
                if (varticalGrassPieceColorType == VerticalGrassPieceType.None || varticalGrassPieceColorType == VerticalGrassPieceType.DownmostStump) {
                    switch ( grassPieceColorType ) {
                        case GrassPieceColorType.Init: {
                            spriteRenderer.sprite = GrassPieceSprite(1);
                        }
                        break;
                        case GrassPieceColorType.DarkColor: {
                            spriteRenderer.sprite = GrassPieceSprite(2);
                        }
                        break;
                        case GrassPieceColorType.MaxDarkColor: {
                            spriteRenderer.sprite = GrassPieceSprite(2);
                        }
                        break;
                    }
                } else {
                    // Directly under a head or middle stump the block shows the plain sprite but
                    // is marked DownmostStump, which ends the column for the blocks around it.
                    spriteRenderer.sprite = spriteInit;
                    this.grassPieceColorType = GrassPieceColorType.Init;
                    verticalGrassPieceColorType = VerticalGrassPieceType.DownmostStump;
                }
            } else {
                // A different item above, or an empty cell, restarts the shading at the lightest
                // piece.
                spriteRenderer.sprite = GrassPieceSprite(0);
            }
        } else {
            spriteRenderer.sprite = GrassPieceSprite(0);
        }
    }

    /// <summary>
    /// 草坯的sprite状态
    /// </summary>
    public Sprite GrassPieceSprite(int number) {
        // Each case clears the vertical state, because these are plain pieces rather than stump
        // parts.
        switch (number) {
            case 0: {
                sprite = spriteInit;
                grassPieceColorType = GrassPieceColorType.Init;
                verticalGrassPieceColorType = VerticalGrassPieceType.None;
        }
            break;
            case 1: {
                sprite = spriteInitDarkColor;
                grassPieceColorType = GrassPieceColorType.DarkColor;
                verticalGrassPieceColorType = VerticalGrassPieceType.None;
        }
            break;
            case 2: {
                sprite = spriteInitMaxDarkColor;
                grassPieceColorType = GrassPieceColorType.DarkColor;
                verticalGrassPieceColorType = VerticalGrassPieceType.None;
        }
            break;
        }
        return sprite;
    }

    /// <summary>
    /// 是积木则为1，是自己则为2
    /// </summary>
    public int Judged(Vector2 vector) {
        // The two conditions are complementary, so every call sets numberBrick to 1 or 2.
        SceneItemBase item = EditMesh.Instance.GetSceneItemOne(mScenePos + vector);
        if ( item == null || item.ID != ID) {
            numberBrick = 1;
        }
        if ( item != null && item.ID == ID) {
            numberBrick = 2;
        }
        return numberBrick;
    }


    /// <summary>
    /// Each call makes up to four grid lookups, stopping at the first direction that does not
    /// match.
    /// </summary>
    public bool TrueOrFalse(int up,int down,int left,int right) {
        return Judged(Vector2.up) == up && Judged(Vector2.down) == down && Judged(Vector2.left) == left && Judged(Vector2.right) == right;
    }

    public void PropHierarchy() {
        float x = -mScenePos.x;
        float y = mScenePos.y;
        // Blocks further left and higher get a larger sorting order and draw on top; for example,
        // (3, 5) gives -3 + 5 - 200 = -198.
        float order = x + y - 200;
        if (spriteRenderer!=null) {
            spriteRenderer.sortingOrder = int.Parse(order.ToString());
        }
    }
}

/*
 * Fills one reward slot: shows the count as "X" plus the number (5 gives "X5"), loads the item's
 * sprite by its id, then refreshes the active window.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 奖励物品
/// </summary>
public class XAwardItem : MonoBehaviour
{
    /// <summary>
    /// 物品图片
    /// </summary>
    public Image imageAward;
    /// <summary>
    /// 物品个数
    /// </summary>
    public UIText uITextAward;

    public void SetInfo(AwardItem awardItem)
    {
        uITextAward.text ="X"+awardItem.number;
        imageAward.sprite = XResourcesUtils.ResourcesImage(XUtilitys.ItemTablesSprite(awardItem.id));
        HWindowManager.Instance.RefirshActiveWindow();
    }
}

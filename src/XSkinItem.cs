/*
 * Shows one skin option. When clicked, it swaps that part into the player's skin string held by
 * the cabin panel and asks the panel to reload. The string is comma-separated: four part paths
 * followed by the stored role value.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;

public class XSkinItem : MonoBehaviour
{

    public Image imageItem;
    public Button buttonItem;
    
    protected SkeletonAnimation skeletonAnimation;
    protected Skin mySkin;
    XSkinTable xSkinTables = new XSkinTable();
    void Start()
    {
        buttonItem.onClick.AddListener(ButtonItemListener);


    }

    public void SetInfo(SkeletonAnimation skeletonAnimation,XSkinTable xSkinTables)
    {
        this.skeletonAnimation = skeletonAnimation;
        this.xSkinTables = xSkinTables;
        imageItem.sprite =  XResourcesUtils.ResourcesImage(XUtilitys.ItemTablesSprite(xSkinTables.id));
    }

     void ButtonItemListener()
    {
        if(XUIPanelUserCabin.Instance.playerSkin== "-1")
        {
            // The value "-1" is first replaced by the four default parts and the role, so the
            // split below yields at least four parts in that case.
            XUIPanelUserCabin.Instance.playerSkin = "hat/bucket-hat-orange,clothes/raincoat-orange,accessories/necklet-and-bell,mouth/mouth-smile,"+ ChartManager.Instance.GetSetingValue("Role");
        }
        

        string[] skinParts = XUIPanelUserCabin.Instance.playerSkin.Split(',');

        // Types 1 to 4 replace parts 0 to 3 respectively and keep the rest. For example, type 2
        // with path P turns "a,b,c,d,0" into "a,P,c,d,0". The last part is always reread from the
        // Role setting, and any other type changes nothing.
        switch (xSkinTables.type)
        {
            case 1:
                XUIPanelUserCabin.Instance.playerSkin = xSkinTables.path+","+skinParts[1]+","+ skinParts[2] + "," + skinParts[3] + "," + ChartManager.Instance.GetSetingValue("Role");
                XUIPanelUserCabin.Instance.ReloadingSkin();
                break;
            case 2:
                XUIPanelUserCabin.Instance.playerSkin = skinParts[0] + ","+xSkinTables.path + "," + skinParts[2] + "," + skinParts[3] + "," + ChartManager.Instance.GetSetingValue("Role");
                XUIPanelUserCabin.Instance.ReloadingSkin();
                break;
            case 3:
                XUIPanelUserCabin.Instance.playerSkin = skinParts[0] + "," + skinParts[1] + "," + xSkinTables.path + "," + skinParts[3] + "," + ChartManager.Instance.GetSetingValue("Role");
                XUIPanelUserCabin.Instance.ReloadingSkin();
                break;
            case 4:
                XUIPanelUserCabin.Instance.playerSkin = skinParts[0] + "," + skinParts[1] + "," + skinParts[2] + "," + xSkinTables.path + "," + ChartManager.Instance.GetSetingValue("Role");
                XUIPanelUserCabin.Instance.ReloadingSkin();
                break;
            default:
                break;
        }

    }
}

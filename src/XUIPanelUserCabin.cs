/*
 * Runs a panel where the player previews and saves character outfits drawn with Spine.
 * OnPanelCreate caches the skin table and wires the buttons and tabs; each display shows the
 * character, draws the saved outfit, then asks the server for the player's goods and keeps only
 * table entries the player owns. Tab changes refill the list from that owned subset. Skin draws
 * the saved outfit in XUserInfo.userSkin, ReloadingSkin draws the pending one in playerSkin, and
 * saving posts playerSkin, copying it into the user info only on a success reply.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class XUIPanelUserCabin : UIPanelExtension
{

    [SerializeField]
    private Button buttonRetrun;
    [SerializeField]
    private Button buttonSava;
    [SerializeField]
    private GameObject RoleOne;

    [SerializeField]
    private UIListView uIListViewItem;

    [SerializeField]
    private UIToggleRoot uIToggleRootItem;

    [SerializeField]
    private Spine.Unity.SkeletonAnimation skeletonAnimation;
    protected Spine.Skin mySkin;

    public static XUIPanelUserCabin Instance;

    /// <summary>
    /// Role from the "Role" setting, recomputed on each Skin or ReloadingSkin call; an empty
    /// setting gives 0.
    /// </summary>
    public int numPlayer;

    /// <summary>
    /// Full skin table, compared against the player's goods on each display.
    /// </summary>
    List<XSkinTable> xSkinTables=new List<XSkinTable>();

    /// <summary>
    /// Entries of the table the player owns, rebuilt on each successful goods reply and read by the
    /// tab displays.
    /// </summary>
    List<XSkinTable> skinTableList= new List<XSkinTable>();

    /// <summary>
    /// Pending outfit string; "-1" means unset, LoadSkins resets it to the saved outfit on each
    /// display, and the save button posts it.
    /// </summary>
    public String playerSkin = "-1";

    public override void OnPanelCreate()
    {
        base.OnPanelCreate();

        Instance = this;

        xSkinTables = TableFileReader.Instance.LoadToBean<XSkinTable>(null);

        buttonSava.onClick.AddListener(ButtonSavaListener);

        // Closing also hides the character, which LoadSkins shows again on the next display.
        buttonRetrun.onClick.AddListener(delegate
        {
            BasePanel.Shut();
            RoleOne.SetActive(false);
        });

        uIToggleRootItem.SetToggleSelect(delegate (int index)
        {
            UIToggleRootItem(index);
        });
    }

    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();
        // The table is reloaded when empty because the owned filter in LoadSkins matches against
        // it.
        if (xSkinTables.Count!=0)
        {
            LoadSkins();
        }
        else
        {
            xSkinTables = TableFileReader.Instance.LoadToBean<XSkinTable>(null);
            LoadSkins();
        }
    }

    void LoadSkins()
    {
        RoleOne.SetActive(true);
        // The saved outfit is drawn before the request, so the character is dressed while goods
        // load.
        Skin();

        // Any unsaved pending outfit is discarded on each display.
        playerSkin = XUserInfoManager.XUserInfo.userSkin;
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_player_goods"), delegate (byte[] b)
        {
            // A leading 0 shows a message and returns, leaving skinTableList and the list view as
            // they were.
            if (MessageData.CreateMessage(b).GetInt() == 0)
            {
                UITipsWindow.Instance.ShowDialog("没有物品");
                return;
            }

            List<XUserGoodsVo> xUserGoodsVos = new List<XUserGoodsVo>();
            MessageData.CreateMessage(b).Pakcet2Object(xUserGoodsVos);

            skinTableList.Clear();
            // Table order is kept; an entry stays when any owned good's gid equals its id, so
            // goods with gids 3 and 9 keep table ids 3 and 9 only.
            for (int i = 0; i < xSkinTables.Count; i++)
            {
                if (xUserGoodsVos.Find((v) => v.gid ==xSkinTables[i].id) != null)
                {
                    skinTableList.Add(xSkinTables[i]);
                }
            }


            // Refills the list for the tab already selected, now from the new owned subset.
            UIToggleRootItem(uIToggleRootItem.GetSelectIndex());
            Skin();
            UITipsWindow.Instance.Shut();
        }, delegate (String e)
        {
            UITipsWindow.Instance.ShowDialog("获取物品失败");
        }, () =>
        {
            // Request body: the user id followed by the integer 4.
            MessageData messageData = new MessageData();
            messageData.AddInt(XUserInfoManager.XUserInfo.id);
            messageData.AddInt(4);
            return messageData;
        });
    }

    /// <summary>
    /// 人物换装
    /// </summary>
    public void Skin()
    {
        // A fresh skin is built each call, so parts from the previous outfit never carry over.
        Spine.Skin newSkin = new Spine.Skin("custom-girl2");
        Spine.Skeleton skeleton = skeletonAnimation.Skeleton;
        Spine.SkeletonData skeletonData = skeleton.Data;

        if (ChartManager.Instance.GetSetingValue("Role") == string.Empty)
        {
            numPlayer = 0;
        }
        else
        {
            numPlayer = int.Parse(ChartManager.Instance.GetSetingValue("Role"));

            Debug.LogError("用户角色："+ numPlayer);
        }

        if (XUserInfoManager.XUserInfo.userSkin == "-1")
        {
            // The role is appended as a fifth field, but this method takes the role from the
            // setting, not from the string.
            XUserInfoManager.XUserInfo.userSkin = "hat/bucket-hat-orange,clothes/raincoat-orange,accessories/necklet-and-bell,mouth/mouth-smile," + numPlayer;
        }
        // At least four comma fields are needed; a shorter string throws on skinParts[3].
        String[] skinParts = XUserInfoManager.XUserInfo.userSkin.Split(',');

        Debug.LogError(numPlayer);

        // Only roles 0 and 1 add body, ear and eye parts; any other number leaves them out.
        switch (numPlayer)
        {
            case 0:
                newSkin.AddSkin(skeletonData.FindSkin("body/white"));
                newSkin.AddSkin(skeletonData.FindSkin("earl/earl-white"));
                newSkin.AddSkin(skeletonData.FindSkin("eyes/eye-white"));
                break;
            case 1:
                newSkin.AddSkin(skeletonData.FindSkin("body/black"));
                newSkin.AddSkin(skeletonData.FindSkin("earl/earl-black"));
                newSkin.AddSkin(skeletonData.FindSkin("eyes/eye-black"));
                break;
        }

        // The fish accessory is added for every outfit, before the four chosen parts.
        newSkin.AddSkin(skeletonData.FindSkin("accessories/fish"));

        // Each "-1" field falls back to a default part; for example "-1,clothes/x,-1,-1" gives the
        // orange bucket hat, clothes/x, the necklet and the smile.
        if (skinParts[0] != "-1")
        {
            newSkin.AddSkin(skeletonData.FindSkin(skinParts[0]));
        }
        else
        {
            newSkin.AddSkin(skeletonData.FindSkin("hat/bucket-hat-orange"));
        }
        if (skinParts[1] != "-1")
        {
            newSkin.AddSkin(skeletonData.FindSkin(skinParts[1]));
        }
        else
        {
            newSkin.AddSkin(skeletonData.FindSkin("clothes/raincoat-orange"));
        }
        if (skinParts[2] != "-1")
        {
            newSkin.AddSkin(skeletonData.FindSkin(skinParts[2]));
        }
        else
        {
            newSkin.AddSkin(skeletonData.FindSkin("accessories/necklet-and-bell"));
        }
        if (skinParts[3] != "-1")
        {
            newSkin.AddSkin(skeletonData.FindSkin(skinParts[3]));
        }
        else
        {
            newSkin.AddSkin(skeletonData.FindSkin("mouth/mouth-smile"));
        }

        // SetSlotsToSetupPose follows SetSkin so slots show the new skin's attachments at once
        // rather than keeping the old ones.
        skeleton.SetSkin(newSkin);
        skeleton.SetSlotsToSetupPose();
    }

    /// <summary>
    /// Draws playerSkin the same way Skin draws the saved outfit, leaving the user info untouched;
    /// an unset playerSkin gets the default parts plus the raw Role setting as its fifth field.
    /// </summary>
    public void ReloadingSkin()
    {
        Spine.Skin newSkin = new Spine.Skin("custom-girl2");
        Spine.Skeleton skeleton = skeletonAnimation.Skeleton;
        Spine.SkeletonData skeletonData = skeleton.Data;

        if (ChartManager.Instance.GetSetingValue("Role") == string.Empty)
        {
            numPlayer = 0;
        }
        else
        {
            numPlayer = int.Parse(ChartManager.Instance.GetSetingValue("Role"));
        }

        if (playerSkin == "-1")
        {
            playerSkin = "hat/bucket-hat-orange,clothes/raincoat-orange,accessories/necklet-and-bell,mouth/mouth-smile," + ChartManager.Instance.GetSetingValue("Role");
        }
        String[] skinParts = playerSkin.Split(',');

        switch (numPlayer)
        {
            case 0:
                newSkin.AddSkin(skeletonData.FindSkin("body/white"));
                newSkin.AddSkin(skeletonData.FindSkin("earl/earl-white"));
                newSkin.AddSkin(skeletonData.FindSkin("eyes/eye-white"));
                break;
            case 1:
                newSkin.AddSkin(skeletonData.FindSkin("body/black"));
                newSkin.AddSkin(skeletonData.FindSkin("earl/earl-black"));
                newSkin.AddSkin(skeletonData.FindSkin("eyes/eye-black"));
                break;
        }

        newSkin.AddSkin(skeletonData.FindSkin("accessories/fish"));

        if (skinParts[0] != "-1")
        {
            newSkin.AddSkin(skeletonData.FindSkin(skinParts[0]));
        }
        else
        {
            newSkin.AddSkin(skeletonData.FindSkin("hat/bucket-hat-orange"));
        }
        if (skinParts[1] != "-1")
        {
            newSkin.AddSkin(skeletonData.FindSkin(skinParts[1]));
        }
        else
        {
            newSkin.AddSkin(skeletonData.FindSkin("clothes/raincoat-orange"));
        }
        if (skinParts[2] != "-1")
        {
            newSkin.AddSkin(skeletonData.FindSkin(skinParts[2]));
        }
        else
        {
            newSkin.AddSkin(skeletonData.FindSkin("accessories/necklet-and-bell"));
        }
        if (skinParts[3] != "-1")
        {
            newSkin.AddSkin(skeletonData.FindSkin(skinParts[3]));
        }
        else
        {
            newSkin.AddSkin(skeletonData.FindSkin("mouth/mouth-smile"));
        }

        skeleton.SetSkin(newSkin);
        skeleton.SetSlotsToSetupPose();
    }

    /// <summary>
    /// 数据显示
    /// </summary>
    private void UIToggleRootItem(int number)
    {
        // Tab index is 0-based: 0 and 1 show table types 1 and 2, 2 shows entries whose describe
        // is "1", and any other index leaves the list unchanged.
        int type = number + 1;

        switch (type)
        {
            case 1:
                DataDisplay(type);
                break;
            case 2:
                DataDisplay(type);
                break;
            case 3:
                DataDisplays("1");
                break;
        }
    }

    private void DataDisplay(int type)
    {
        uIListViewItem.ClearItems();

        List<XSkinTable> list = skinTableList.FindAll((v) => v.type == type);

        for (int i = 0; i < list.Count; i++)
        {
            // Every item receives the panel's same skeletonAnimation instance.
            uIListViewItem.AddItem<XSkinItem>().SetInfo(skeletonAnimation , list[i]);
        }
    }

    private void DataDisplays(String describe)
    {
        uIListViewItem.ClearItems();

        List<XSkinTable> list = skinTableList.FindAll((v) => v.describe == describe);

        for (int i = 0; i < list.Count; i++)
        {
            Debug.LogError(list.Count);
            uIListViewItem.AddItem<XSkinItem>().SetInfo(skeletonAnimation, list[i]);
        }
    }

    void ButtonSavaListener()
    {
        UITipsWindow.Instance.ShowDialogLoading("正在保存");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("reset_User_skin"), delegate (byte[] b)
        {
            // Each check parses a new message from the reply bytes, so both look at its first int:
            // 1 reports failure, 0 success, and any other value shows neither.
            if (MessageData.CreateMessage(b).GetInt() == 1)
            {
                UITipsWindow.Instance.ShowDialog("保存失败");
            }
            if (MessageData.CreateMessage(b).GetInt() == 0)
            {
                // Only a success reply copies the pending outfit into the user info, so Skin draws
                // it next time.
                XUserInfoManager.XUserInfo.userSkin = playerSkin;

                UITipsWindow.Instance.ShowDialog("保存成功");
            }

            UITipsWindow.Instance.Shut();
        }, delegate (String e)
        {
            UITipsWindow.Instance.ShowDialog("保存失败");
        }, () =>
        {
            MessageData messageData = new MessageData();
            messageData.AddInt(XUserInfoManager.XUserInfo.id);
            // Request body: the user id followed by the pending outfit string.
            messageData.AddString(playerSkin);
            return messageData;
        });
    }
}

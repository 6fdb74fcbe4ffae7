/*
 * Shows a ranking list chosen through a toggle group. Each toggle change records the index and
 * reloads the list for that type. Each display resets the selection to index 0. A reply is dropped
 * if the selection has moved on, so only the current type fills the list.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class UIPanelRanking : UIPanelExtension
{
    public UIListView uIListView;

    public UIToggleRoot toggleRoot;

    private int selectIndex;

    public override void OnPanelCreate()
    {
        base.OnPanelCreate();

        uIListView.Init();

        toggleRoot.SetToggleSelect(OnToggleSelect);



    }

    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();
        toggleRoot.SelectToggle(0);
    }

    void OnToggleSelect(Int32 index)
    {
        selectIndex = index;
        LoadRankingData(selectIndex);
    }

    public override void OnPanelRefersh()
    {
        base.OnPanelRefersh();
    }

    public void LoadRankingData(int type)
    {
        // Rows from the previous type are removed as soon as a new type is requested.
        uIListView.ClearItems();

        Debug.Log("加载排行榜信息" + type);

        BerryNetObj.Instance.HttpPostBytes(
            HttpUrls.GetURL("advance_design_challenge_levelrank"),
            delegate (Byte[] b)
            {
                // Guards against late replies. For example, if type 0 is requested, then type 1,
                // and type 0's reply arrives last, 0 differs from selectIndex 1, so that reply is
                // ignored.
                if (type != selectIndex) return;
                List<GameUserVo> userInfos = new List<GameUserVo>();
                MessageData.CreateMessage(b).Pakcet2Object(userInfos);
                for (int i = 0; i < userInfos.Count; i++)
                {
                    var item = uIListView.AddItem<UIRankingItem>(-1, false);
                    // Each row gets its list position i and the current type along with the user
                    // data.
                    item.SetInfo(i, selectIndex, userInfos[i]);
                }
            },
            delegate (String error)
            {
                UITipsWindow.Instance.ShowDialog(error, true);
            },
            delegate ()
            {
                // The request body is only the type value.
                return type;
            });

    }

    public override void OnPanelShut()
    {
        base.OnPanelShut();
        uIListView.ClearItems();
    }

}

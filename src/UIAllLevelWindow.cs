using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The hidden all-levels window (Canvas_AllLevel): a row for each official level of the adventure table.
/// </summary>
public class UIAllLevelWindow : HWindowBase
{
    public UIListView listView;

    protected override void OnCreate()
    {
        base.OnCreate();
        foreach (AdventureTables row in TableFileReader.Instance.LoadToBean<AdventureTables>(null))
        {
            listView.AddItem<UIAllLevelItem>().SetLevel(new XUserLevelVo { levelId = row.id, levelName = row.name, userName = "官方", levelUrl = HttpUrls.GetURL("level/" + row.id) });
        }
    }
}

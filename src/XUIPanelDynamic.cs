/*
 * A panel holding two toggle roots, whose create and display hooks only call the base class.
 * LoadBuddyList posts the current user's id, supplied by the third callback as the request
 * payload, to HttpUrls.GetURL(string.Empty), unpacks the reply into a List<Test> and loops over
 * it; the error callback does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using JAnalytics;
using LitJson;

public class XUIPanelDynamic : UIPanelExtension {
    public UIToggleRoot uIToggleRootFriendList;
    public UIToggleRoot uIToggleRootLevelList;

    public override void OnPanelCreate() {
        base.OnPanelCreate();
    }

    public override void OnPanelDisplay(object data) {
        base.OnPanelDisplay(data);
    }

    void LoadBuddyList() {
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL(string.Empty),
            (b) => {
                List<Test> list = new List<Test>();
                MessageData.CreateMessage(b).Pakcet2Object(list);
                for (int i = 0; i < list.Count; i++) {

                }
            }, (e) => {

            }, () => {
                return XUserInfoManager.XUserInfo.id;
            });
    }
}

/*
 * A list row for one saved map, filled by SetInfo from a SceneMapList entry and from that map's
 * metadata, which is read through ChartManager.ReadScene(mapID).GetMetaValue. SetInfo stores the
 * entry in sceneMaplist, and the edit, upload and remove handlers all work from it. Edit records
 * the map ID and loads the edit scene. Upload builds an XUploadMapData, asks for confirmation and
 * posts it. Remove asks for confirmation and then marks the map and drops the row from the edit
 * panel; a successful upload does the same two steps.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class XUIUnloadItem : MonoBehaviour {

    public Image imageCapture;
    public Image imageCaptureFrame;
    public Text levelNameText;
    public Text dateText;

    public Button buttonEdit;
    public Button buttonUpLoad;
    public Button buttonRemove;

    /// <summary>
    /// Set only by SetInfo; the edit and upload handlers do nothing while it is still null.
    /// </summary>
    private SceneMapList sceneMaplist;

    public UIText uITextLabelOne;

    public UIText uITextLabelTwo;

    public UIText uITextDescribe;

    private XResource xResource;

    void Start () {
        this.buttonEdit.onClick.AddListener(OnEditClick);
        this.buttonUpLoad.onClick.AddListener(OnUpLoadClick);
        this.buttonRemove.onClick.AddListener(OnRemoveClick);

        xResource = Camera.main.GetComponent<XResource>();
    }

    void Update () {

    }

    public void SetInfo(SceneMapList mapList) {
        xResource = Camera.main.GetComponent<XResource>();
        sceneMaplist = mapList;

        // Falls back to the map ID when the map name is an empty string.
        levelNameText.text = mapList.mapName == string.Empty ? mapList.mapID : mapList.mapName;
        dateText.text = mapList.mapDate;
        // The upload button is shown only for entries whose isUpLoad is true.
        buttonUpLoad.gameObject.SetActive(mapList.isUpLoad);
        // A difficulty of "0" means unset and shows "- -". Any other value is parsed and offset by
        // 1000, so "2" becomes the label key "1002"; text that is not a number makes int.Parse
        // throw.
        if (ChartManager.Instance.ReadScene(sceneMaplist.mapID).GetMetaValue("set_levelDifficulty") == "0") { ////未设置难度
            uITextLabelOne.text = "- -";
        } else {
            uITextLabelOne.text = XLabelUtils.LabelType((int.Parse((ChartManager.Instance.ReadScene(sceneMaplist.mapID).GetMetaValue("set_levelDifficulty")))+1000) + string.Empty);
        }

        // With no type set ("0"), both the picture and the frame come from set_zhuti. Otherwise
        // the type is offset by 1003 (for example "1" gives "1004"), and that key drives both the
        // label text and the capture sprite, while the frame still comes from set_zhuti.
        if (ChartManager.Instance.ReadScene(sceneMaplist.mapID).GetMetaValue("set_levelType") == "0") {//未设置玩法
            uITextLabelTwo.text = "- -";

            imageCapture.sprite = XResourcesUtils.LabelPicture(int.Parse(ChartManager.Instance.ReadScene(sceneMaplist.mapID).GetMetaValue("set_zhuti")));
            imageCaptureFrame.sprite = XResourcesUtils.LabelPictureFrame(int.Parse(ChartManager.Instance.ReadScene(sceneMaplist.mapID).GetMetaValue("set_zhuti")));
        }else {
            uITextLabelTwo.text = XLabelUtils.LabelType((int.Parse((ChartManager.Instance.ReadScene(sceneMaplist.mapID).GetMetaValue("set_levelType")))+1003) + string.Empty);

            imageCapture.sprite = XResourcesUtils.LabelType((int.Parse((ChartManager.Instance.ReadScene(sceneMaplist.mapID).GetMetaValue("set_levelType"))) + 1003) + string.Empty);
            imageCaptureFrame.sprite = XResourcesUtils.LabelPictureFrame(int.Parse(ChartManager.Instance.ReadScene(sceneMaplist.mapID).GetMetaValue("set_zhuti")));
        }

        // The description metadata is shown unchanged.
        uITextDescribe.text = ChartManager.Instance.ReadScene(sceneMaplist.mapID).GetMetaValue("set_describe");
    }


    void OnEditClick() {
        // Sets the edit status and the static selectEditMap before LoadSceneAsync, so both are
        // already in place when the scene load starts.
        if (sceneMaplist != null) {
            GameCenter.Instance.GameStatus = GameStatus.Edit;
            ChartManager.selectEditMap = sceneMaplist.mapID;

            // Logs an analytics count event with a fixed key and value before leaving the scene.
            string event_id = "event_Edit_Levels";
            JAnalytics.CountEvent countEvent = new JAnalytics.CountEvent(event_id);
            countEvent.addKeyValue("1", "a");
            JAnalytics.JAnalyticsBinding.OnEvent(countEvent);

            GameCenter.Instance.LoadSceneAsync("EditScene");
        }
    }

    void OnRemoveClick() {
        // Deletion happens only in the confirm callback, and the cancel callback does nothing. It
        // uses ChangeMapListUpLoad, the same call the upload success path makes, and then asks the
        // edit panel on Canvas_newMain to remove this row.
        UITipsWindow.Instance.ShowDialog("是否删除 " + sceneMaplist.mapName + " 这个关卡？", () => {
            Debug.LogError("11");
            ChartManager.Instance.ChangeMapListUpLoad(sceneMaplist.mapID);  //修改地图数据
            HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<UIPanelEdit>().RemoveUnLoadItem(this.gameObject);

            string event_id = "event_Delete_Level";
            JAnalytics.CountEvent countEvent = new JAnalytics.CountEvent(event_id);
            countEvent.addKeyValue("1", "a");
            JAnalytics.JAnalyticsBinding.OnEvent(countEvent);

        }, () => {
        }, TipWindowType.Dialog, string.Empty);
    }

    void OnUpLoadClick() {
        if (sceneMaplist != null) {
            Debug.Log("地图ID+++++++++++++++++++++++++++++++" + sceneMaplist.mapID);
            Debug.Log("地图名字+++++++++++++++++++++++++++++" + sceneMaplist.mapName);
            // The payload is built before the confirmation dialog opens, so it holds the metadata
            // as it was at click time. playTime is always 10.
            XUploadMapData uploadData = new XUploadMapData();
            uploadData.levelName = sceneMaplist.mapName;
            uploadData.LUUID = sceneMaplist.mapID;
            uploadData.uid = XUserInfoManager.XUserInfo.id;

            uploadData.sign = int.Parse(ChartManager.Instance.ReadScene(sceneMaplist.mapID).GetMetaValue("set_zhuti"));
            uploadData.description = ChartManager.Instance.ReadScene(sceneMaplist.mapID).GetMetaValue("set_describe");
            uploadData.playTime = 10;
            // levelLabel has the form "difficulty+1000,type+1003", with -1 for an unset ("0")
            // part. For example difficulty "0" and type "2" give "-1,1005", "3" and "0" give
            // "1003,-1", both "0" give "-1,-1", and "1" and "1" give "1001,1004".
            if (ChartManager.Instance.ReadScene(sceneMaplist.mapID).GetMetaValue("set_levelDifficulty") == "0" && ChartManager.Instance.ReadScene(sceneMaplist.mapID).GetMetaValue("set_levelType") != "0") {
                uploadData.levelLabel = "-1," + (int.Parse((ChartManager.Instance.ReadScene(sceneMaplist.mapID).GetMetaValue("set_levelType"))) + 1003);
            }else if (ChartManager.Instance.ReadScene(sceneMaplist.mapID).GetMetaValue("set_levelType") == "0" && ChartManager.Instance.ReadScene(sceneMaplist.mapID).GetMetaValue("set_levelDifficulty") != "0") {
                uploadData.levelLabel = (int.Parse(ChartManager.Instance.ReadScene(sceneMaplist.mapID).GetMetaValue("set_levelDifficulty")) + 1000) + ",-1";
            }else if (ChartManager.Instance.ReadScene(sceneMaplist.mapID).GetMetaValue("set_levelType") == "0" && ChartManager.Instance.ReadScene(sceneMaplist.mapID).GetMetaValue("set_levelDifficulty") == "0") {
                uploadData.levelLabel = "-1,-1";
            }else {
                uploadData.levelLabel = (int.Parse((ChartManager.Instance.ReadScene(sceneMaplist.mapID).GetMetaValue("set_levelDifficulty")))+1000) + "," + (int.Parse((ChartManager.Instance.ReadScene(sceneMaplist.mapID).GetMetaValue("set_levelType")))+1003);
            }
            // Copies the map's saved bytes into the payload's list.
            uploadData.mapbytes = ChartManager.Instance.ReadSceneOfBytes(sceneMaplist.mapID).ToList();
            string jiangchi = ChartManager.Instance.ReadScene(sceneMaplist.mapID).GetMetaValue("set_jiangchi");
            // The raw set_jiangchi metadata string is used as the key into
            // ChartManager.JiangchiMap to get the jackpot value.
            uploadData.jackpot = ChartManager.JiangchiMap[jiangchi];


            UITipsWindow.Instance.ShowDialog("是否上传此关卡?", () => {
                UITipsWindow.Instance.ShowDialogLoading("正在上传请稍后");
                BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("upload_level"), (bytes) => {
                    int result = MessageData.CreateMessage(bytes).GetInt();
                    // Only a result of 1 counts as failure; any other value takes the success
                    // path.
                    if (result == 1) {
                        UITipsWindow.Instance.ShowDialog("关卡上传失败", true);
                    } else {
                        string event_id = "event_Upload_Levels";
                        JAnalytics.CountEvent countEvent = new JAnalytics.CountEvent(event_id);
                        countEvent.addKeyValue("1", "a");
                        JAnalytics.JAnalyticsBinding.OnEvent(countEvent);

                        // Opens the share panel with the text fetched for ID "300403" and the
                        // level name, then marks the map uploaded and removes this row from the
                        // edit panel.
                        UIPanelEdit.Instance.UIPanelShare(ChartManager.Instance.GetTextInfoByID("300403").content, uploadData.levelName);
                        UITipsWindow.Instance.Shut();
                        ChartManager.Instance.ChangeMapListUpLoad(uploadData.LUUID);
                        HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<UIPanelEdit>().RemoveUnLoadItem(this.gameObject);
                        buttonUpLoad.gameObject.SetActive(false);
                    }
                }, (error) => {
                    // Shows the error text in a dialog whose callback shuts the tips window.
                    UITipsWindow.Instance.ShowDialog(error, () => {
                        UITipsWindow.Instance.Shut();
                    }, string.Empty);
                }, () => {
                    // Returns the payload built at click time; nothing is read again when the
                    // request is sent.
                    return uploadData;
                });
            }, () => {
            }, TipWindowType.Dialog, "提示");
        }
    }
}

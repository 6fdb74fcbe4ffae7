/*
 * Level-failed panel. It shows the elapsed game time, and its back button loads the Main scene.
 * Its retry button runs a two-step load. The first request posts the user id, scene number and
 * level id, and state 0 allows the load. The level bytes are then downloaded from levelUrl and
 * stored with the level info. The game status is picked from the scene number before EditScene is
 * loaded.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIPanelLevelFailed : UIPanelExtension
{
	public Button btn_backMain;
    public UIText uITextTiem;
    public Button button;
    public override void OnPanelCreate ()
	{
		base.OnPanelCreate ();
        btn_backMain.onClick.AddListener(()=> {

            GameCenter.Instance.LoadSceneAsync("Main");
        });
        button.onClick.AddListener(LoadLevel);

    }
    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();
        // The game time is truncated to whole units before formatting.
        uITextTiem.text = GameUtils.IntToTiemrStr((int)InitGame.Instance.gameTime);
    }

    void LoadLevel()
    {
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("play_level_before"), (byte[] b) =>
        {
            // Only state 0 continues; any other value shows the failure dialog.
            int state = MessageData.CreateMessage(b).GetInt();
            if (state == 0)
            {

                BerryNetObj.Instance.HttpGetBytes(GameCenter.Instance.userLevelVo.levelUrl, (byte[] bytes) =>
                {
                    // The loading dialog is closed only when the download succeeds; the error
                    // paths show a dialog instead.
                    UITipsWindow.Instance.CloseDialogLoading();
                    GameCenter.Instance.PutSceneInfo(bytes);
                    GameCenter.Instance.PutPalyerLevel(GameCenter.Instance.userLevelVo);
                    // Number "0" selects Story and "1" selects Gaming. Any other number leaves
                    // GameStatus unchanged.
                    if (XMainScenes.Instance.number == "0")
                    {
                        GameCenter.Instance.GameStatus = GameStatus.Story;
                    }
                    else if (XMainScenes.Instance.number == "1")
                    {
                        GameCenter.Instance.GameStatus = GameStatus.Gaming;
                    }
                    GameCenter.Instance.LoadSceneAsync("EditScene");

                }, (string e) =>
                {
                    UITipsWindow.Instance.ShowDialog(e, true);
                });
            }
            else
            {
                UITipsWindow.Instance.ShowDialog("进入关卡失败", true);
            }

        }, (string e) =>
        {
            UITipsWindow.Instance.ShowDialog(e, true);

        }, () =>
        {
            // The body is the user id, the scene number as a string, and the level id.
            MessageData md = new MessageData();
            md.AddInt(XUserInfoManager.XUserInfo.id);
            md.AddString(XMainScenes.Instance.number);
            md.AddInt(GameCenter.Instance.userLevelVo.levelId);
            return md;
        }
        );
    }
}

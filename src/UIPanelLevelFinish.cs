/*
 * Level-finish panel. On display it ends the game and hides replay for Story and Test, then stops
 * for Test. The like and dislike toggles show only in Gaming. Story and Gaming both set
 * lastIsVectory. Gaming posts the result and fills up to three rank slots from the reply. Story
 * only shows the time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UnityEngine.Events;

/// <summary>
/// Serializable so each rank slot's image and labels can be set in the inspector.
/// </summary>
[Serializable]
public class RankatTime {
    public Image image;
    public Text text_name;
    public Text text_time;
}
public class UIPanelLevelFinish : UIPanelExtension
{
    public Button btn_replay;
    public Button btn_main;
    public Button btn_recomendation;
    public Text text_time;

    public Text text_upvote;
    public Text text_downvote;

    public Toggle toggleLike;
    public Toggle toggledislike;

    public List<RankatTime> ranklist;

    LevelCommenVo levelCommenVo = new LevelCommenVo();
    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        btn_main.onClick.AddListener(() =>
        {
            GameCenter.Instance.LoadSceneAsync("Main");
        });
    }

    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();
        // GameOver runs before any status check, so it also runs for Test.
        InitGame.Instance.GameOver();
        btn_replay.gameObject.SetActive(GameCenter.Instance.GameStatus != GameStatus.Story&&GameCenter.Instance.GameStatus!=GameStatus.Test);
        
        if (GameCenter.Instance.GameStatus == GameStatus.Test)
            return;
        toggledislike.gameObject.SetActive(GameCenter.Instance.GameStatus == GameStatus.Gaming);
        toggleLike.gameObject.SetActive(GameCenter.Instance.GameStatus == GameStatus.Gaming);

        // Any status other than Story, Gaming or Test sets no flag and shows no time.
        if (GameCenter.Instance.GameStatus == GameStatus.Story || GameCenter.Instance.GameStatus == GameStatus.Gaming)
        {
            GameCenter.Instance.lastIsVectory = true;

            if (GameCenter.Instance.GameStatus == GameStatus.Gaming)
            {
                // Only user levels report the result; story wins set the victory flag and show the time.
                UITipsWindow.Instance.ShowDialogLoading("正在计算结果中");
                BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("play_level_after"), (byte[] b) =>
                {
                    UITipsWindow.Instance.CloseDialogLoading();
                    List<XLevelPlayVo> levelPlays = new List<XLevelPlayVo>();
                    MessageData md = MessageData.CreateMessage(b);
                    md.Pakcet2Object(levelPlays);
                    // One slot is filled per returned entry, so ranklist needs at least as many
                    // slots as entries, and at least three for the clearing loop.
                    for (int i = 0;i< levelPlays.Count;i++) {

                        ranklist[i].image.gameObject.SetActive(true);
                        // head is parsed as an avatar index, for example "2" loads avatars[2].
                        ranklist[i].image.sprite = AssetManager.Instance.LoadSprite(XUserInfoManager.avatars[int.Parse(levelPlays[i].head)], "Texture/2019/UI/" + XUserInfoManager.avatars[int.Parse(levelPlays[i].head)]);
                        ranklist[i].text_name.text = levelPlays[i].username;
                    }
                    // The remaining slots are cleared. For one entry, slots 1 and 2 are hidden and
                    // blanked.
                    for(int i=levelPlays.Count;i<3;i++)
                    {
                        ranklist[i].image.gameObject.SetActive(false);
                        ranklist[i].text_name.text = string.Empty;
                        ranklist[i].text_time.text =string.Empty;

                    }
                    // In Gaming the time appears only after a successful reply; on error it is
                    // left as it was.
                    text_time.text = GameUtils.IntToTiemrStr((int)InitGame.Instance.gameTime); 
                }, (string e) =>
                {
                    UITipsWindow.Instance.ShowDialog(e, true);

                }, () =>
                {
                    MessageData md = new MessageData();
                    md.AddInt(XUserInfoManager.XUserInfo.id);
                    md.AddInt(GameCenter.Instance.userLevelVo.levelId);
                    // This evaluates to 1 while the status is still Gaming.
                    md.AddInt(GameCenter.Instance.GameStatus == GameStatus.Story?0:1);
                    // The game time is sent truncated to an int, followed by a fixed 0.
                    md.AddInt((int)InitGame.Instance.gameTime);
                    md.AddInt(0);
                    return md;
                }
                );
            }
            else
            {
                text_time.text = GameUtils.IntToTiemrStr((int)InitGame.Instance.gameTime);
            }
        }
    }

    public override void OnPanelShut()
    {
        base.OnPanelShut();
    }
}

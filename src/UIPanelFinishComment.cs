/*
 * Comment and rating panel for the level in GameCenter.userLevelVo. On display it resets the
 * counters and labels and posts the user id and level id. It then lists the non-empty comments and
 * enables controls according to the returned state. If that fetch fails, a dialog is shown and
 * BasePanel is shut. Posting a comment adds it to the list before the reply arrives. Success locks
 * the input and comment button, and failure removes the added row.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelFinishComment : UIPanelExtension
{
    public UIListView listView;
    public Button btnUp;
    public Button btnDown;
    public Button btnComment;
    public InputField inputField;

    public Text textCompliment;
    public Text textComment;

    /// <summary>
    /// Reused on each display and filled in place by Pakcet2Object.
    /// </summary>
    LevelCommenVo levelCommenVo = new LevelCommenVo();

    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();

        listView.ClearItems();
        btnUp.GetComponentInChildren<Text>().text = "0";
        btnDown.GetComponentInChildren<Text>().text = "0";
        inputField.text = string.Empty;

        textComment.text = "评论本关";
        textCompliment.text = "评价本关";

        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_challenge_comments"), (byte[] b) =>
        {
            MessageData.CreateMessage(b).Pakcet2Object(levelCommenVo);
            for (int i = 0; i < levelCommenVo.comments.Count; i++)
            {             
                Debug.Log(levelCommenVo.comments[i].name);
                // Comments with empty text are skipped, so the praise and tread counts can exist
                // with fewer rows than comments.
                if (levelCommenVo.comments[i].commentText == string.Empty)
                    continue;
                UICommentItem item = listView.AddItem<UICommentItem>(1, false);
                // Every loaded comment is given the avatar argument "1", not the commenter's own.
                item.SetComment(1 + string.Empty, levelCommenVo.comments[i].name, levelCommenVo.comments[i].commentText);
                // The callback runs through HTimer.FrameNext. It reads the row's height to align
                // the list, stops scroll motion, scrolls to the end and moves the row to index 0.
                // For comments A, B, C the rows end up as C, B, A.
                StartCoroutine(HTimer.FrameNext(() =>
                {
                    listView.AlignVertical(item.GetComponent<RectTransform>().sizeDelta.y);
                    listView.scrollRect.velocity = Vector2.zero;
                    listView.MoveEnd();
                    item.transform.SetSiblingIndex(0);
                }));
            }
            Debug.LogError("+"+levelCommenVo.state+" "+levelCommenVo.comments.Count);
            // State 1 locks commenting, 2 locks rating and 3 locks both. A value outside 0–3
            // leaves the controls as the previous display set them.
            switch (levelCommenVo.state)
            {
                case 0:
                    inputField.interactable = true;
                    btnUp.interactable = true;
                    btnDown.interactable = true;
                    btnComment.interactable = true;
                    break;
                case 1:
                    inputField.interactable = false;
                    btnComment.interactable = false;
                    btnUp.interactable = true;
                    btnDown.interactable = true;
                    textComment.text = "您已经评论过";
                    break;
                case 2:
                    inputField.interactable = true;
                    btnComment.interactable = true;
                    btnUp.interactable = false;
                    btnDown.interactable = false;
                    textCompliment.text = "您已经评价过";

                    break;
                case 3:
                    inputField.interactable = false;
                    btnComment.interactable = false;
                    btnUp.interactable = false;
                    btnDown.interactable = false;
                    textComment.text = "您已经评论过";
                    textCompliment.text = "您已经评价过";

                    break;
            }
            // The count labels are overwritten with the server's values after the reset to "0" at
            // the start of display.
            btnUp.GetComponentInChildren<Text>().text = string.Empty + levelCommenVo.praise;
            btnDown.GetComponentInChildren<Text>().text = string.Empty + levelCommenVo.tread;


        }, (string e) => { UITipsWindow.Instance.ShowDialog(e, () => { BasePanel.Shut(); }); }, () =>
        {
            // The fetch body is the user id followed by the level id.
            MessageData md = new MessageData();
            md.AddInt(XUserInfoManager.XUserInfo.id);
            md.AddInt(GameCenter.Instance.userLevelVo.levelId);
            return md;
        }
        );
    }
    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        btnComment.onClick.AddListener(() =>
        {
            // Only empty text is rejected; there is no upper length limit here.
            if(inputField.text.Length<=0)
            {
                UITipsWindow.Instance.ShowDialog("评论不能为空！", true);
                return;
            }

            UITipsWindow.Instance.ShowDialogLoading("加载中...");
            // The comment is shown before the server replies; a failed post takes it off again and
            // says why.
            UICommentItem item = listView.AddItem<UICommentItem>(1, false);
            // The avatar argument is the first comma-separated field of the player's head string.
            item.SetComment(XUserInfoManager.XUserInfo.head.Split(',')[0], XUserInfoManager.XUserInfo.username, inputField.text);
            StartCoroutine(HTimer.FrameNext(() =>
            {
                listView.AlignVertical(item.GetComponent<RectTransform>().sizeDelta.y);
                listView.scrollRect.velocity = Vector2.zero;
                listView.MoveEnd();
                item.transform.SetSiblingIndex(0);
            }));
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("user_challenge_comment"), (byte[] b) =>
            {
                // On success the input and button are disabled, but the text stays in the field.
                UITipsWindow.Instance.Shut();
                inputField.interactable = false;
                btnComment.interactable = false;

            }, (string e) => { UITipsWindow.Instance.Shut(); listView.RemoveItem(item.gameObject); UITipsWindow.Instance.ShowDialog(e, true); }, () =>
            {
                // The body is the user id, level id, the fixed ints 2 and 0, and then the comment
                // text.
                MessageData md = new MessageData();
                md.AddInt(XUserInfoManager.XUserInfo.id);
                md.AddInt(GameCenter.Instance.userLevelVo.levelId);
                md.AddInt(2);
                md.AddInt(0);
                md.AddString(inputField.text);
                return md;
            }
            );
        });

        // The list is initialised after the listener is attached. The first child's scale is then
        // reset to one.
        listView.Init();
        transform.GetChild(0).localScale = Vector3.one;
    }

    public override void OnPanelRefersh()
    {
        base.OnPanelRefersh();
    }
}

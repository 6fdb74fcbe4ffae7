/*
 * Lets the player pick one of two roles from a toggle group and keeps the pick in the "Role"
 * setting, which each display reads back to preselect the toggle. Each display also asks the
 * server about the player's goods and, from the answer, shows or hides one toggle object and locks
 * or unlocks another. Refresh rewrites the currency text, and shutting hides both role models.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelRoleChoices : UIPanelExtension
{
    [SerializeField]
    UIToggleRoot uiToggleRoot;
    [SerializeField]
    GameObject boyRole, girlRole;
    [SerializeField]
    UIText uiTextHero, uITextCurrency;
    [SerializeField]
    HUIToggle hUIToggle;
    [SerializeField]
    GameObject goUIToggle;
    string localIndex = string.Empty;
    public override void OnPanelCreate()
    {
        base.OnPanelCreate();

        // The callback gets the index of the chosen toggle and passes it to MessageDisplay, which
        // shows that role and saves the choice.
        uiToggleRoot.SetToggleSelect((int index) => //index为 Toggle的index
        {
            MessageDisplay(index);
        });
    }

    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();
        RoleData();
        localIndex = ChartManager.Instance.GetSetingValue("Role");
        // An unsaved setting is an empty string and falls back to toggle 0. Otherwise the stored
        // value is the index text that MessageDisplay wrote, such as "1", and int.Parse turns it
        // back into the toggle index.
        uiToggleRoot.SelectToggle((localIndex == string.Empty) ? 0 : int.Parse(localIndex));
    }

    public override void OnPanelRefersh()
    {
        base.OnPanelRefersh();
        uITextCurrency.text = "" + XUserInfoManager.XUserInfo.money_one;
        
    }

    public override void OnPanelShut()
    {
        base.OnPanelShut();
        boyRole.SetActive(false);
        girlRole.SetActive(false);
    }

    void MessageDisplay(int number)
    {
        // Both models are hidden first so that only the chosen one is left active. An index other
        // than 0 or 1 leaves both hidden and saves nothing.
        boyRole.SetActive(false);
        girlRole.SetActive(false);
        switch (number)
        {
            case 0:
                girlRole.SetActive(true);
                uiTextHero.text = "一个背上行囊寻找失踪探险家的魔法公主；“您好，看到我的王子了吗？我想他。”";
                ChartManager.Instance.PutAndSaveSetingValue("Role", number.ToString());
                break;
            case 1:
                boyRole.SetActive(true);
                uiTextHero.text = "一个盗取了黑暗魔法师宝石的探险家；“冒险家你愿意和我一起冒险吗？”"; ;
                ChartManager.Instance.PutAndSaveSetingValue("Role", number.ToString());
                break;
        }
    }

    void RoleData()
    {
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        // The request body holds the user id and then the number 2. A reply whose first int is 0
        // shows goUIToggle and makes hUIToggle non-interactive. Any other reply hides goUIToggle
        // and makes hUIToggle interactive.
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_player_goods"), (b) =>
        {
            MessageData messageData = MessageData.CreateMessage(b);
            if (messageData.GetInt() == 0)
            {
                goUIToggle.SetActive(true);
                hUIToggle.interactable = false;
                UITipsWindow.Instance.Shut();
            }
            else
            {
                goUIToggle.SetActive(false);
                hUIToggle.interactable = true;
                UITipsWindow.Instance.Shut();
                return;
            }
        }, (e) =>
        {
            UITipsWindow.Instance.ShowDialog("获取角色失败", true);
        }, () =>
        {
            MessageData messageData = new MessageData();
            messageData.AddInt(XUserInfoManager.XUserInfo.id);
            messageData.AddInt(2);
            return messageData;
        });
    }
}

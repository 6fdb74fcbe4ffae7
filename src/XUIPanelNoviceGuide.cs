/*
 * Runs a short scripted dialogue between an NPC and the player, one line per click on either
 * speaker button. Steps 0 to 6 each show one line, and steps 1 to 3 also show a highlight object.
 * Step 7 closes the guide, opens the adventure panel and marks the user as no longer new. The step
 * field is shared by both buttons and the display handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class XUIPanelNoviceGuide : UIPanelExtension
{
    [SerializeField]
    GameObject goNPC, goPlayer;
    [SerializeField]
    UIText uITextNPC, uITextPlayer;
    /// <summary>
    /// step is the next step to show. Each click shows that step and then moves it forward one.
    /// </summary>
    int step;
    [SerializeField]
    GameObject goOne, goTwo, goThree;
    [SerializeField]
    Button buttonNPC, buttonPlayer;
    string strOne = "造梦师你好，欢迎来到幻境制造。",
         strTwo = "这里是【梦境师学院】，帮助你熟悉梦境中的物品，给你灵感。",
         strThree = "这里是【挑战者工会】有其他造梦师的制造的梦境，通关这些梦境可以获得经验哦。",
         strFuor = "这里是【梦境制造工坊】，你可以在这里制造属于你的梦境，制造完毕后，其他造梦师就可以挑战了。",
         strFive = "我知道了。", strSix = "让我们开始挑战第一个关卡吧。",
         strSeven = "我都等不及了！";
    public override void OnPanelCreate()
    {
        base.OnPanelCreate();

        // Both buttons advance the same counter, so whichever speaker is visible moves the
        // dialogue on.
        buttonNPC.onClick.AddListener(() =>
        {
            PlayerNPCDialogue(step);
            step++;
        });

        buttonPlayer.onClick.AddListener(() =>
        {
            PlayerNPCDialogue(step);
            step++;
        });
    }

    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();
        // Shows the stored step, then sets step to 1. On the first display this shows
        // step 0, so the next click shows step 1.
        PlayerNPCDialogue(step);
        step = 1;
    }

    void PlayerNPCDialogue(int step)
    {
        // Everything is hidden and cleared first, so a step shows only its own objects. A step
        // above 7 leaves the panel blank.
        goNPC.SetActive(false);
        goPlayer.SetActive(false);
        goOne.SetActive(false);
        goTwo.SetActive(false);
        goThree.SetActive(false);
        uITextNPC.text = "";
        uITextPlayer.text = "";
        switch (step)
        {
            case 0:
                goNPC.SetActive(true);
                uITextNPC.text = strOne;
                break;
            case 1:
                goOne.SetActive(true);
                goNPC.SetActive(true);
                uITextNPC.text = strTwo;
                break;
            case 2:
                goTwo.SetActive(true);
                goNPC.SetActive(true);
                uITextNPC.text = strThree;
                break;
            case 3:
                goThree.SetActive(true);
                goNPC.SetActive(true);
                uITextNPC.text = strFuor;
                break;
            case 4:
                goPlayer.SetActive(true);
                uITextPlayer.text = strFive;
                break;
            case 5:
                goNPC.SetActive(true);
                uITextNPC.text = strSix;
                break;
            case 6:
                goPlayer.SetActive(true);
                uITextPlayer.text = strSeven;
                break;
            case 7:
                // After this step is shown, the click handler moves the counter to 8, which shows
                // nothing if the panel is displayed again before step is reset.
                BasePanel.Shut();
                HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPanelAdventure>().BasePanel.Display();
                XMainScenes.Instance.isNewUser = false;
                XMainScenes.Instance.show = true;
                break;
        }
    }

    public override void OnPanelRefersh()
    {
        base.OnPanelRefersh();
    }
}

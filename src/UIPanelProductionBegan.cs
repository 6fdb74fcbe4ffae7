/*
 * Start-button panel that opens the "UIPanel_ToolsSection" panel while its key count allows,
 * spending one key per press.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelProductionBegan : UIPanelExtension {
    [SerializeField]
    Button startButton;

    int keyNumber = 1;// 设计师之钥的数量

    public override void OnPanelCreate()
    {
        base.OnPanelCreate();

        startButton.onClick.AddListener(StartButtonMethod);

    }

    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();

    }

    public override void OnPanelRefersh()
    {
        base.OnPanelRefersh();

    }

    public override void OnPanelShut()
    {
        base.OnPanelShut();

    }

    public void StartButtonMethod()
    {
        // 判断设计师之钥的数量
        if (keyNumber>0)
        {
            // The count starts at 1, so the first press succeeds and drops it to 0; every later
            // press on this instance only logs.
            keyNumber--;
            transform.GetComponent<UIPanel>().StartPanel("UIPanel_ToolsSection");
        }
        else
        {
            Debug.Log("设计师之钥不足，创建失败");
        }
    }
}

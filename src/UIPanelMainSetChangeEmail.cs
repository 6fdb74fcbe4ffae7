
/*
 * Declares only inspector-set fields: a verification input, three buttons, an email text and a
 * content root.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelMainSetChangeEmail : UIPanel
{
    public InputField input_verify;

    public Button btn_changeEmail;
    public Button btn_submit;

    public Button btn_getVerify;

    public Text text_currentEmail;

    public GameObject contentRoot;
}

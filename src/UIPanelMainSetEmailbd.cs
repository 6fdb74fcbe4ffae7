
/*
 * Declares only inspector-set fields: email and verification inputs plus two buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelMainSetEmailbd : UIPanel
{
    public InputField input_email;
    public InputField input_verify;

    public Button btn_submit;


    public Button btn_getVerify;

}

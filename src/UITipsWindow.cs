using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// How a dialog asks: Dialog has OK and Cancel.
/// </summary>
public enum TipWindowType
{
    Tips,
    Dialog
}

/// <summary>
/// Message dialogs (OK, or OK and Cancel, with callbacks) and the loading spinner, over every screen.
/// </summary>
public class UITipsWindow : MonoBehaviour
{
    public static UITipsWindow Instance;

    public GameObject dialog;
    public Text textTitle;
    public Text textMessage;
    public Button buttonOk;
    public Button buttonCancel;
    public GameObject loading;
    public Text textLoading;

    private Action onOk;
    private Action onCancel;
    private bool tip;

    private void Awake()
    {
        Instance = this;
        buttonOk.onClick.AddListener(() => Close(onOk));
        buttonCancel.onClick.AddListener(() => Close(onCancel));
        dialog.SetActive(false);
        loading.SetActive(false);
    }

    private void Close(Action callback)
    {
        dialog.SetActive(false);
        onOk = null;
        onCancel = null;
        if (callback != null)
        {
            callback();
        }
    }

    public void ShowDialog(string message)
    {
        ShowDialog(message, null, null, TipWindowType.Tips, string.Empty);
    }

    /// <summary>
    /// A message with OK (true), or a tip without buttons that Shut closes (false).
    /// </summary>
    public void ShowDialog(string message, bool withButton)
    {
        if (withButton)
        {
            ShowDialog(message);
            return;
        }
        ShowDialog(message);
        buttonOk.gameObject.SetActive(false);
        tip = true;
    }

    public void ShowDialog(string message, Action ok)
    {
        ShowDialog(message, ok, null, TipWindowType.Tips, string.Empty);
    }

    public void ShowDialog(string message, Action ok, string title)
    {
        ShowDialog(message, ok, null, TipWindowType.Tips, title);
    }

    /// <summary>
    /// Shows the dialog in place of the loading spinner.
    /// </summary>
    public void ShowDialog(string message, Action ok, Action cancel, TipWindowType type, string title = "")
    {
        CloseDialogLoading();
        onOk = ok;
        onCancel = cancel;
        tip = false;
        buttonOk.gameObject.SetActive(true);
        textTitle.text = title ?? string.Empty;
        textMessage.text = message ?? string.Empty;
        buttonCancel.gameObject.SetActive(type == TipWindowType.Dialog);
        dialog.SetActive(true);
    }

    public void ShowDialogLoading(string text = "")
    {
        textLoading.text = text ?? string.Empty;
        loading.SetActive(true);
    }

    public void CloseDialogLoading()
    {
        loading.SetActive(false);
    }

    /// <summary>
    /// Closes the loading spinner and a tip; a dialog with buttons stays.
    /// </summary>
    public void Shut()
    {
        CloseDialogLoading();
        if (tip)
        {
            tip = false;
            dialog.SetActive(false);
        }
    }
}

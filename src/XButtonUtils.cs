/*
 * Plays button sounds through the shared AudioManager instance, each method naming its clip by a
 * fixed key, so either can be hooked to a button event.
 */
using UnityEngine;
using UnityEngine.UI;

public class XButtonUtils : MonoBehaviour
{
    private Button button;
    public enum ButtonType
    {
        None,
        Press,
        Close
    }
    public ButtonType buttonType = ButtonType.None;

    private AudioClip audioClip1;
    private AudioClip audioClip2;

    private AudioSource audioSource;

    private void Awake()
    {
    }

    public void ButtonListener()
    {
        if (buttonType == ButtonType.Press)
        {
        }
        else if (buttonType == ButtonType.Close)
        {
        }
    }

    /// <summary>
    /// The clip is looked up by key at call time, so AudioManager.Instance must exist when the
    /// button fires.
    /// </summary>
    public void OpenButtonAudio()
    {
        AudioManager.Instance.PlayAudioClip("Audio-Button-Press");
    }

    public void CloseButtonAudio()
    {
        AudioManager.Instance.PlayAudioClip("Audio-Button-Close");
    }
}

/*
 * Shows one mail entry's title and date, and switches its icon and status object between the read
 * and unread states.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIMailItem : MonoBehaviour
{

    public Text text_title, text_date;
    public Image img_mail;
    public GameObject mailStaus;

   

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Does the same as SetMailStatus(true): it shows the read icon and the status object.
    /// </summary>
    public void SetRead()
    {
        img_mail.sprite = AssetManager.Instance.LoadSprite("mail_read", string.Empty);
        mailStaus.SetActive(true);
    }


    public void SetMailTile(string title)
    {
        text_title.text = title;
    }

    public void SetMailDate(string date)
    {
        text_date.text = date;
    }

    /// <summary>
    /// true means read, which shows the read icon with mailStaus active. false swaps in the unread
    /// icon and hides mailStaus. Both sprites are loaded by name alone, with an empty path.
    /// </summary>
    public void SetMailStatus(bool status)
    {
        if (status)
        {
            img_mail.sprite = AssetManager.Instance.LoadSprite("mail_read", string.Empty);
            mailStaus.SetActive(true);
        }
        else
        {
            img_mail.sprite = AssetManager.Instance.LoadSprite("mail_unread", string.Empty);
            mailStaus.SetActive(false);
        }
    }
}

using UnityEngine;
using UnityEngine.UI;

public class UICommentItem : MonoBehaviour
{
    public Image imagehead;

    public Text textName, textComment;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    public void SetComment(string head, string name, string comment)
    {

        // head is parsed as an index into XUserInfoManager.avatars.
        imagehead.sprite = AssetManager.Instance.LoadSprite(XUserInfoManager.avatars[int.Parse(head)], string.Concat("Texture/2019/UI/", XUserInfoManager.avatars[int.Parse(head)]));

        textName.text = name;
        textComment.text = comment;
    }
}

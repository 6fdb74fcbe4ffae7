/*
 * Shows one downloadable level's name and author and starts that level on click. SetLevel must run
 * before the button is pressed. OnStartClick reads the stored level's URL, downloads the bytes,
 * unpacks them into the game center's edit-scene data and then loads the edit scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAllLevelItem : MonoBehaviour
{
    private XUserLevelVo level;
    public Button btn_start;
    public Text txt_levelName;
    public Text txt_levelUser;


    // Use this for initialization
    void Start()
    {
        btn_start.onClick.AddListener(OnStartClick);
    }

    public void SetLevel(XUserLevelVo level)
    {
        this.level = level;
        txt_levelName.text = level.levelName;
        txt_levelUser.text = level.userName;
    }
    private void OnStartClick()
    {
        // The loading dialog gets an empty callback. On failure it is replaced by the error text,
        // with a callback that closes it.
        UITipsWindow.Instance.ShowDialog("正在加载关卡。。。", () => { }, string.Empty);

        BerryNetObj.Instance.HttpGetBytes(level.levelUrl, (bytes) =>
        {
            // On success the game status, scene number, unpacked scene data and current level are
            // all set before the asynchronous scene load is requested.
            GameCenter.Instance.GameStatus = GameStatus.Gaming;
            XMainScenes.Instance.number = "1";
            MessageData md = new MessageData(bytes);
            md.Pakcet2Object(GameCenter.Instance.mEditSceneInfo);
            GameCenter.Instance.PutPalyerLevel(level);
            GameCenter.Instance.LoadSceneAsync("EditScene");

        }, (string error) =>
        {
            UITipsWindow.Instance.ShowDialog(error, () => { UITipsWindow.Instance.Shut(); }, string.Empty);

        });
    }





}

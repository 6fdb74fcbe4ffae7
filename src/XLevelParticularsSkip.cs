/*
 * Persistent object that takes a user's level record, fetches that level's details from the server
 * and shows them in the level details panel. DontDestroyWindow stores the record and starts
 * DataRequest through a coroutine from HTimer.FrameNext. DataRequest reads the stored record, so
 * DontDestroyWindow must run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class XLevelParticularsSkip : MonoBehaviour
{
    public static XLevelParticularsSkip Instance;
    private XUserLevelVo xUserLevelVo;
    private XLevelDetailsVo xLevelDetailsVo;
    private void Awake()
    {
        // Each Awake replaces Instance with the newest object.
        Instance = this;
    }

    // Start is called before the first frame update
    public void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    //用户的信息
    public void DontDestroyWindow(XUserLevelVo xUserLevelVo)
    {
        this.xUserLevelVo = xUserLevelVo;


        Debug.Log(xUserLevelVo.levelId + "--------------" + xUserLevelVo.uid);

        StartCoroutine(HTimer.FrameNext(() =>
        {
            DataRequest();
        }));
        
    }

    public void DataRequest()
    {
        // The loading dialog is shut on success; on an error a failure dialog takes its place.
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        // 请求关卡的数据
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_level_details"),
            b =>
            {
                XLevelDetailsVo levelDetailsVo = new XLevelDetailsVo();
                // The response bytes are unpacked into a new details object before it is shown.
                MessageData.CreateMessage(b).Pakcet2Object(levelDetailsVo);

                HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPanelLevelDetails>().BasePanel.Display(levelDetailsVo);

                UITipsWindow.Instance.Shut();
            },//OnComplete
        e =>
        {
            //OnError
            UITipsWindow.Instance.ShowDialog("关卡详情加载失败", true);
        },

        () =>
        {
            // The post body holds two ints: the user id first, then the level id.
            MessageData messageData = new MessageData();
            messageData.AddInt(XUserInfoManager.XUserInfo.id);
            messageData.AddInt(xUserLevelVo.levelId);
            return messageData;
        });//OnPost

    }
    

}

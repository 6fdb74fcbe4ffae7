/*
 * Keeps a scene-spanning singleton that measures how long the app holds focus and reports online
 * time to the server. Awake loads the cached total from CacheTime.xbc into cacheTimeMeta, and
 * losing focus adds the session's length to that total. A one-minute coroutine posts a report and
 * zeros the total once enough time has built up. GetTimeData and SaveTimeData read and write the
 * cached key/value list, and each save rewrites the whole file.
 */
using System.Collections.Generic;
using UnityEngine;

public class XMainScenes : MonoBehaviour
{
    [HideInInspector]
    public static XMainScenes Instance = null;

    [HideInInspector]
    public string number = "1";

    [HideInInspector]
    public int locationNumber;


    [HideInInspector]
    public bool show = false;
    [Header("平台(0:TapTap | 1:豌豆荚)")]
    public int platformNumer = 0;
    [HideInInspector]
    public bool isNewUser = false;

    [HideInInspector]
    public static double timeNuber = 0;

    /// <summary>
    /// Created in Awake; SaveTimeData writes through it, so an Awake must have run first.
    /// </summary>
    private static FileIO fi;
    [HideInInspector]
    public float numberTimes = 0;
    [HideInInspector]
    public float startTime = 0;
    [HideInInspector]
    public float endTime = 0;

    private float cacheNumber = 0;
    private float elapsedTime = 0;

    private float lastFocusTime = 0;

    /// <summary>
    /// Seconds credited by the minute timer since the last report or focus loss; both reset it to
    /// 0.
    /// </summary>
    private float secondsSinceReport = 0;

    private bool isOk = false;

    [HideInInspector]
    public int WeixinBang = 0;

    public List<XSkinTable> xSkinTables = new List<XSkinTable>();

    public List<ShopTables> shopTables = new List<ShopTables>();

    [HideInInspector]
    public int isPraise = -1;//评论星星数

    /// <summary>
    /// Static key/value list mirrored to CacheTime.xbc; values are kept as strings.
    /// </summary>
    public static List<MetaValue> cacheTimeMeta = new List<MetaValue>();
    private void Awake()
    {
        Instance = this;
        fi = new FileIO(AssetPath.filepath);
        // Loading comes before the default below, so a kept cacheTime is not replaced by 0.
        if (fi.HasFile("CacheTime.xbc"))
        {
            MessageData.CreateMessage(fi.ReadFile("CacheTime.xbc")).Pakcet2Object(cacheTimeMeta);
        }

        // The cached time starts at 0 only when none is kept, so time from earlier runs is
        // still reported.
        if (GetTimeData("cacheTime") == string.Empty) SaveTimeData("cacheTime", "0");

    }

    void Start()
    {
        DontDestroyOnLoad(this.gameObject);

        number = "1";

        // Adds 60 to secondsSinceReport every minute and reports once the cached focus time modulo
        // 600 plus that reaches 600. Example: cache 550 plus 60 is 610, so it reports.
        StartCoroutine(HTimer.IntervalTiming(60f, () =>
        {
            // The cached value is a string, so it is parsed and rounded to whole seconds; for
            // example "549.6" becomes 550.
            double timeNum = System.Math.Round(float.Parse(GetTimeData("cacheTime")), 0);

            secondsSinceReport += 60;

            double cachedRemainder = timeNum % 600;

            if ((cachedRemainder + secondsSinceReport) >= 600)
            {
                BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("add_onLine_time"), delegate (byte[] b)
                {
                    // Only a successful post zeros the cache and restarts the session clock; on
                    // error nothing resets, so the next minute's tick posts again.
                    SaveTimeData("cacheTime", "0");
                    startTime = Time.time;

                    secondsSinceReport = 0;
                }, delegate (string e)
                {
                    UITipsWindow.Instance.ShowDialog(e);
                }, () =>
                {
                    // Request body: the user id followed by the integer 10.
                    MessageData messageData = new MessageData();
                    messageData.AddInt(XUserInfoManager.XUserInfo.id);
                    messageData.AddInt(10);
                    return messageData;

                });

            }


        }));

    }

    void Update()
    {
        elapsedTime += Time.deltaTime;
    }
    public void OnApplicationFocus(bool focus)
    {

        try
        {
            //触发条件

            if (focus==true)
            {
                // Regaining focus restarts the session clock from the current game time.
                startTime = Time.time;
                lastFocusTime= startTime;


            }
            else
            {
                endTime = Time.time;
                // Session length is added to the cached total; for example startTime 100, endTime
                // 400 and cache "50" save "350".
                timeNuber = endTime - startTime;


                SaveTimeData("cacheTime", (timeNuber+float.Parse(GetTimeData("cacheTime")))+"");
                // The session is now in the cache, so the timer's in-session count starts over.
                secondsSinceReport = 0;
                timeNuber = 0;
            }

        }
        catch (System.Exception)
        {

            throw;
        }


    }


    /// <summary>
    ///检索时间数值
    /// </summary>
    /// <returns></returns>
    public static string GetTimeData(string key)
    {
        // Linear search by tag; the first match wins and a missing key gives an empty string.
        string resultValue = string.Empty;
        MetaValue meta = cacheTimeMeta.Find((v) => v.tag == key);
        if (meta != null)
        {
            resultValue = meta.value;
        }
        return resultValue;
    }

    /// <summary>
    /// 保存
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public static void SaveTimeData(string key, string value)
    {

        // Updates the first entry with this tag or appends a new one, then serializes the whole
        // list back to the file.
        MetaValue meta = cacheTimeMeta.Find((v) => v.tag == key);
        if (meta != null)
        {
            meta.value = value;
        }
        else
        {
            cacheTimeMeta.Add(new MetaValue(key, value));
        }

        MessageData messageData = new MessageData();
        messageData.AddObject(cacheTimeMeta);
        fi.SaveFile("CacheTime.xbc", messageData.ToDataBytes());
    }
}

/*
 * Collects static helpers: a banned-word check against the ppword text asset, %s substitution,
 * second counts formatted as clock or day/hour/minute text, a list-to-queue copy, an all-triggers
 * test for colliders, and a screenshot routine. The screenshot runs as a coroutine on the caller's
 * MonoBehaviour, renders a child camera, shrinks the image and saves it.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

internal class GameUtils
{
    public static bool StrCheck(string text)
    {
        //error_key_words

        bool clean = true;

        // Loaded again on every call; each line is one word, and lines that are blank after
        // trimming and cleaning are skipped.
        string[] words = AssetManager.Instance.LoadText("ppword").Split('\n');

        foreach (var s in words)
        {
            string key = ConvertStr(s.Trim());
            if (!string.IsNullOrEmpty(key))
            {
                // A substring match, so a word anywhere in the text fails the check; the first hit
                // returns false.
                if (text.Contains(key) || text == key)
                {
                    Debug.Log(key + "  " + text);
                    clean = false;
                    break;
                }
            }
        }

        return clean;
    }
    public static string ConvertStr(string text)
    {
        string targetStr = string.Empty;

        // Drops every U+FEFF byte-order mark and carriage return and keeps all other characters in
        // order.
        char[] chars = text.ToCharArray();

        for (int i = 0; i < chars.Length; i++)
        {
            //65279为空格
            if (chars[i] != 65279 && chars[i] != '\r')
            {
                targetStr += chars[i];
            }
        }

        return targetStr;
    }
    public static void StrReplace(ref string msg, string value)
    {
        // Only the first %s is replaced; when there is none, IndexOf returns -1 and Remove throws
        // ArgumentOutOfRangeException.
        int index = msg.IndexOf("%s");
        msg = msg.Remove(index, 2);
        msg = msg.Insert(index, value);
    }

    /// <summary>
    /// 秒数转换为 分:秒 格式的字符串
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public static string IntToTiemrStr(int time)
    {
        // Minutes are not capped at 60: 125 gives "02:05" and 3725 gives "62:05".
        int second = time % 60;
        int minute = time / 60;

        return (minute < 10 ? "0" + minute : "" + minute) +
            ":" + (second < 10 ? "0" + second : "" + second);
    }

    public static string IntToTiemrStrLang(int time)
    {
        // Adds an hour field: 3725 gives "01:02:05"; hours are not wrapped at 24.
        int second = time % 60;
        int totalMinutes = time / 60;

        int minute = totalMinutes % 60;
        int hour = totalMinutes / 60;

        return (hour < 10 ? "0" + hour : "" + hour) +
            ":" + (minute < 10 ? "0" + minute : "" + minute) +
            ":" + (second < 10 ? "0" + second : "" + second);
    }
    public static string DateTimeToString(string date)
    {
        DateTime deadlineTime = DateTime.Parse(date);
        // Formatting and parsing again drops fractions of a second from the deadline.
        string deadlineString = deadlineTime.ToString("yyyy-MM-dd HH:mm:ss");
        DateTime deadline = DateTime.Parse(deadlineString);
        DateTime CurrDate = DateTime.Now;
        TimeSpan remaining = deadline - CurrDate;

        // A deadline that has passed returns the expired text; otherwise the remaining whole
        // seconds are formatted.
        if (remaining.TotalMilliseconds < 0)
        {
            return "已过期";
        }
        else
        {
            return SecondToTimeStr((int)remaining.TotalSeconds);
        }

    }
    public static string SecondToTimeStr(int time)
    {
        string timerStr = string.Empty;

        //秒
        int second = time % 60;
        //分钟
        int totalMinutes = time / 60;

        //小时
        int minute = totalMinutes % 60;
        int totalHours = totalMinutes / 60;

        //天
        int hour = totalHours % 24;
        int day = totalHours / 24;

        // Shows only the two largest units: 90061 gives 1天1时, 3725 gives 1时2分 and 125 gives 2分5秒.
        if (day != 0)
        {
            timerStr = day + "天" + hour + "时";
        }
        else if (totalHours != 0)
        {
            timerStr = hour + "时" + minute + "分";
        }
        else
        {
            timerStr = minute + "分" + second + "秒";
        }

        return timerStr;
    }

    public static Queue<T> ListToQueue<T>(List<T> list)
    {
        Queue<T> queue = new Queue<T>();

        // Enqueues in list order, so the first list item is dequeued first.
        for (int i = 0; i < list.Count; i++)
        {
            queue.Enqueue(list[i]);
        }

        return queue;
    }
    public static bool CheckIsTrigger(Collider2D[] colliders)
    {
        // True only when every collider is a trigger; an empty array gives true.
        bool isTrigger = true;
        for (int i = 0; i < colliders.Length; i++)
        {
            if (!colliders[i].isTrigger)
            {
                isTrigger = false;
            }
        }
        return isTrigger;
    }

    public static void CaptureScreenShot(MonoBehaviour behaviour, Action<byte[]> onSuccess = null)
    {
        behaviour.StartCoroutine(CaptureCoroutine(onSuccess));
    }

    private static IEnumerator CaptureCoroutine(Action<byte[]> onSuccess = null)
    {
        // Waits for the end of the frame so the capture happens after that frame has finished
        // rendering.
        yield return new WaitForEndOfFrame();

        Rect rect = new Rect(0,0, Screen.width, Screen.height);
        // Renders the child named Camera under the main camera, at full screen size.
        Texture2D capture = CaptureCamera(Camera.main.transform.Find("Camera").GetComponent<Camera>(), rect);

        Texture2D texture = ScaleTexture(capture, 75, 50);
        GameObject.Destroy(capture);
        texture.Apply();

        string base64 = System.Convert.ToBase64String(texture.EncodeToPNG());

        if (onSuccess != null)
        {
            // The callback gets PNG bytes; both files are written to persistentDataPath after it
            // returns, and the scaled texture is destroyed last.
            onSuccess(texture.EncodeToPNG());
        }

        File.WriteAllText(Application.persistentDataPath + "/Capture.txt", base64);
        File.WriteAllBytes(Application.persistentDataPath + "/Capture.png", texture.EncodeToPNG());
        GameObject.Destroy(texture);
    }

    private static Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
    {
        Texture2D texture = new Texture2D(targetWidth, targetHeight, source.format, false);

        for (int i = 0; i < texture.height; ++i)
        {
            for (int j = 0; j < texture.width; ++j)
            {
                // Samples the source at normalized coordinates with bilinear filtering, one read
                // per target pixel.
                Color newColor = source.GetPixelBilinear((float)j / texture.width, (float)i / texture.height);
                texture.SetPixel(j, i, newColor);
            }
        }

        texture.Apply();
        return texture;
    }

    private static Texture2D CaptureCamera(Camera camera, Rect rect)
    {
        RenderTexture rt = new RenderTexture((int)rect.width, (int)rect.height, 0);

        // Points the camera at the temporary render texture and makes that texture active, because
        // ReadPixels reads from the active render target.
        camera.targetTexture = rt;
        camera.Render();

        RenderTexture.active = rt;

        Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        screenShot.ReadPixels(rect, 0, 0);
        screenShot.Apply();

        // Resets both so the camera draws to the screen again, then destroys the temporary
        // texture.
        camera.targetTexture = null;
        RenderTexture.active = null;
        GameObject.Destroy(rt);

        return screenShot;
    }
}

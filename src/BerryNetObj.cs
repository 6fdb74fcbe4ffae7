using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Talks to the game's server: posts a MessageData body (or a plain int, or an object) and hands the reply
/// bytes, or the error text, to the caller's callbacks on the main thread.
/// </summary>
public class BerryNetObj : MonoBehaviour
{
    public static BerryNetObj Instance;

    private void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void HttpPostBytes(string url, Action<byte[]> onBytes, Action<string> onError, Func<MessageData> body)
    {
        StartCoroutine(Send(url, body().ToDataBytes(), onBytes, onError));
    }

    /// <summary>
    /// Posts a body that is a MessageData, a plain int or an object written field by field.
    /// </summary>
    public void HttpPostBytes(string url, Action<byte[]> onBytes, Action<string> onError, Func<object> body)
    {
        object value = body();
        MessageData message = value as MessageData;
        if (message == null)
        {
            message = new MessageData();
            if (value is int)
            {
                message.AddInt((int)value);
            }
            else
            {
                message.AddObject(value);
            }
        }
        StartCoroutine(Send(url, message.ToDataBytes(), onBytes, onError));
    }

    public void HttpGetBytes(string url, Action<byte[]> onBytes, Action<string> onError)
    {
        StartCoroutine(Send(url, null, onBytes, onError));
    }

    private IEnumerator Send(string url, byte[] body, Action<byte[]> onBytes, Action<string> onError)
    {
        UnityWebRequest request = body == null ? UnityWebRequest.Get(url)
            : new UnityWebRequest(url, UnityWebRequest.kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(body));
        yield return request.SendWebRequest();
        if (request.isNetworkError || request.isHttpError)
        {
            Debug.LogError(url + ": " + request.error);
            if (onError != null)
            {
                // A refusal (400) gives its reason as the reply's text.
                onError(request.responseCode == 400 ? request.downloadHandler.text : request.error);
            }
        }
        else if (onBytes != null)
        {
            onBytes(request.downloadHandler.data);
        }
    }
}

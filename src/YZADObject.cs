/*
 * Keeps one hidden GameObject alive across scenes to receive SDK callbacks and relay them to
 * assignable delegates. Instance creates it lazily. Each On* method invokes its delegate when one
 * is set; otherwise the callback is dropped.
 */
using System;
using UnityEngine;

/// <summary>
/// 负责和统一SDK之间的交互
/// </summary>
public class YZADObject : MonoBehaviour
{
	#region 单例

	private static YZADObject instance;
	#endregion

	#region 事件
	/// <summary>
	/// 视频播放跳过
	/// </summary>
	public Action onVideoSkip;
	/// <summary>
	/// 视频播放完成
	/// </summary>
	public Action onVideoCompleted;
	/// <summary>
	/// 视频播放失败
	/// </summary>
	public Action<string> onVideoError;
	/// <summary>
	/// 获取微信用户信息
	/// </summary>
	public Action<string> onGetWXUserMessage;
	/// <summary>
	/// 获取微信授权失败
	/// </summary>
	public Action<string> onWXAuthorizeError;
	#endregion


	private static string appid = "YOUR_WECHAT_APP_ID";
	private static string secret = "YOUR_WECHAT_APP_SECRET";

	#region 构造和单例
	/// <summary>
	/// 单例
	/// </summary>
	public static YZADObject Instance()
	{
		// Unity's null check is also true for a destroyed object, so a new one is created in that
		// case.
		if (instance == null) {
			GameObject go = new GameObject("YZADSDK");
			// HideAndDontSave keeps the object out of the hierarchy and out of saved scenes.
			// DontDestroyOnLoad keeps it alive through scene loads.
			go.hideFlags = HideFlags.HideAndDontSave;
			DontDestroyOnLoad(go);
			instance = go.AddComponent<YZADObject>();
		}
		return instance;
	}
	#endregion

	#region SDK回调函数
	private void OnGetUserMessage(string msg)
	{
		// Relays the WeChat user message string to onGetWXUserMessage.
		if (onGetWXUserMessage != null) {
			onGetWXUserMessage(msg);
		}
	}

	public void OnVideoError(string error)
	{
		if (onVideoError != null) {
			onVideoError(error);
		}
	}

	public void OnVideoSkip()
	{
		if (onVideoSkip != null) {
			onVideoSkip();
		}
	}

	public void OnVideoCompleted()
	{
		if (onVideoCompleted != null) {
			onVideoCompleted();
		}
	}
	#endregion
}

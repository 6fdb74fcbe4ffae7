/*
 * Static bridge to the Android activity. On first use of the class, the static constructor fetches
 * UnityPlayer.currentActivity and creates the YZADObject callback receiver. The public methods
 * forward toast, WeChat login and bitmap share calls to Java methods by name.
 */
using UnityEngine;

/// <summary>
/// 负责和SDK之间的交流
/// </summary>
public class YZADHandler
{
	static YZADHandler()
	{
		Init();
	}

	#region 成员
	/// <summary>
	/// _jc holds the UnityPlayer class, and _jo holds its currentActivity. Every call below goes
	/// through _jo.
	/// </summary>
	private static AndroidJavaClass _jc;										//通过JavaClass取出静态的实例, 通过jo就可以去调用类里面的方法
	private static AndroidJavaObject _jo;
	#endregion

	#region 构造
	static void Init()
	{
		// Needs the Android Java runtime, because these AndroidJavaClass calls run in the static
		// constructor.
		_jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		_jo = _jc.GetStatic<AndroidJavaObject>("currentActivity");

		//初始化打点
		YZADObject.Instance();
	}

	#endregion

	#region 内部加载

	static void TosatPlatform(string msg)
	{
		_jo.Call("MakeToast", msg);
	}

	static void WXLoginPlatform()
	{
		_jo.Call("loginToWeiXin");
	}

	#endregion

	#region 外部调用

	/**
	 * <summary> 微信录播卡分享
	 * bitmap			:分享到的图片不能超过10M
	 * isTimelineCb 	: true是微信朋友圈 false是微信好友
	 * </summary>
	 */
	public static void WXSharePlatform(string bitmap, bool isTimelineCb)
	{
		// Passes the bitmap string and the timeline flag to the Java method in that order.
		_jo.Call("shareWXBitmap", bitmap, isTimelineCb);
	}


	/// <summary>
	/// 微信登录
	/// </summary>
	public static void WXLogin()
	{
		WXLoginPlatform();
	}
	public static void Toast(string msg)
	{
		TosatPlatform(msg);
	}
	#endregion
}

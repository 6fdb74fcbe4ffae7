/*
 * Personal homepage panel. Creation triggers one list load through DataLoading. That method posts
 * a request and builds a UIDynamicItem row for each GameUserVo in the reply. Each refresh copies
 * the current user's id, name, avatar, upload count and passed-level count from XUserInfoManager
 * into the texts and the image. ScreeningContent only flips filter flags and logs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 个人主页页面
/// </summary>
public class UIPabelPersonalHomepage : UIPanelExtension
{
	[SerializeField] private Button levelButton;			//关卡按钮

	[SerializeField] private Button textButton;				//文字按钮

	[SerializeField] private UIText idText;					//id号

	[SerializeField] private UIText nameText;				//名称

	[SerializeField] private UIText numberLevelsDesigned;     //关卡设计数量

	[SerializeField] private UIText numberClearancePoints;    //通关点数量

	[SerializeField] private UIText attentionPlayerNumber;   //关注玩家的数量

	[SerializeField] private UIText pinkNumber;        //粉红数量

	[SerializeField] private Image headImage;          //头像

	[SerializeField] private UIListView uiListView;

	/// <summary>
	/// levelNuber and textNuber each act as 0/1 toggles for ScreeningContent.
	/// </summary>
	private int levelNuber = 0;

	private int textNuber = 0;

	[SerializeField] private Button attentionButton;   //关注按钮


	/// <summary>
	/// 页面创建
	/// </summary>
	public override void OnPanelCreate()
	{
		base.OnPanelCreate();
		// The list is loaded once, when the panel is created, with type 0.
		DataLoading(0);
	}

	/// <summary>
	/// 页面显示
	/// </summary>
	public override void OnPanelDisplay()
	{
		base.OnPanelDisplay();
	}

	/// <summary>
	/// 页面刷新
	/// </summary>
	public override void OnPanelRefersh()
	{
		base.OnPanelRefersh();
		//id
		idText.text = XUserInfoManager.XUserInfo.id.ToString();
		//名称
		nameText.text = XUserInfoManager.XUserInfo.username;
		//头像
		string headUrl = XUserInfoManager.avatars[LuaUtils.StringToInt(XUserInfoManager.XUserInfo.head)];
		headImage.sprite = AssetManager.Instance.LoadSprite(headUrl, "Texture/2019/UI/" + headUrl);
		//关卡设计数量
		numberLevelsDesigned.text = XUserInfoManager.XUserInfo.uploadNum.ToString();
		//通过关卡数量
		numberClearancePoints.text = XUserInfoManager.XUserInfo.levelPassed.ToString();
	}

	/// <summary>
	/// 页面关闭
	/// </summary>
	public override void OnPanelShut()
	{
		base.OnPanelShut();
	}
	/// <summary>
	/// 设计，文字的进行的不同的筛选
	/// </summary>
	/// <param name="number"></param>
	public void ScreeningContent(int number)
	{
		switch (number)
		{
			case 0:
				// The first call with 0 sets levelNuber to 1, and the next resets it to 0. Case 1
				// does the same with textNuber. Neither case loads anything.
				if (levelNuber != 0)
				{
					Debug.Log("加载所有关卡");
					levelNuber = 0;
				}
				else {
					Debug.Log("关卡筛选关卡");
					levelNuber++;
				}
				break;
			case 1:
				if (textNuber != 0)
				{
					Debug.Log("加载所有关卡");
					textNuber = 0;
				}
				else
				{
					Debug.Log("文字筛选关卡");
					textNuber++;
				}
				break;
		}
	}

	/// <summary>
	/// 用户的列表加载
	/// </summary>
	/// <param name="type"></param>
	public void DataLoading(int type)
	{
		// Rows are cleared before the request is sent. Rows from the reply are added when the
		// response callback runs.
		uiListView.ClearItems();

		Debug.Log("加载我的动态信息" + type);
		// The third callback supplies type as the request payload. The reply bytes decode into a
		// list of GameUserVo, and each entry becomes one row.
		BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("advance_design_challenge_levelrank"), (b) => {
			List<GameUserVo> items = new List<GameUserVo>();
			MessageData.CreateMessage(b).Pakcet2Object(items);
			for (int i = 0; i < items.Count; i++)
			{
				uiListView.AddItem<UIDynamicItem>().SetInfo(items[i]);
			}

		}, (e) => {
			UITipsWindow.Instance.ShowDialog(e);
		}, () => {
			return type;
		});
	}
}

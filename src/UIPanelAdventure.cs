/*
 * Chapter map and level picker. Dragging rotates mapback, and releasing flips it by 90° or springs
 * it back. ShowAdventureList fills listView with the chapter's levels and locks those beyond the
 * player's progress. Clicking a level fetches its UserLevelVo and fills the prepare pane with its
 * cost and reward. btnStart then charges through the server, unless the level is free, and
 * LoadLevel downloads the level and opens EditScene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIPanelAdventure : UIPanelExtension, IDragHandler, IBeginDragHandler, IEndDragHandler
{
	/// <summary>
	/// Filled by the get_advance_level reply. LoadLevel reads its levelurl, so starting depends on
	/// a finished item-click request.
	/// </summary>
	private UserLevelVo userLevelVo;
	/// <summary>
	/// Set as soon as an item is clicked, before its request returns. CheckGoldIsEnough reads its
	/// cost and LevelID.
	/// </summary>
	private LevelData currentLevelData;						//当前选择的关卡


	public Button btnBack;								// 换章节，返回
	public UIListView listView;


	public GameObject ChoicePanel;						//准备的面板


	public  GameObject preparePane;
	public GameObject mapback;
	public Button btnStart;								//开始游戏
	public Text textReward;								//奖励的文本
	public Text textLeveName;							//关卡名称
	public Text textDemand;								//需求次数
	public Image imgDemand;								//需求图片
	public Image imgReward;								//奖励图片



	/// <summary>
	/// Drag distance in units of a third of the screen width, computed with integer division. For
	/// example, width 1080 gives a divisor of 360, so a 180 px drag yields 0.5.
	/// </summary>
	private float tranValue;

	/// <summary>
	/// True while a flip coroutine runs. All three drag handlers ignore input then.
	/// </summary>
	private bool isAnimation = false;							//是否播放动画

	/// <summary>
	/// -1 means no chapter has been shown yet. OnPanelRefersh only rebuilds the list once this has
	/// been set.
	/// </summary>
	private int currentChapter = -1;

	private Vector2 startPress = Vector2.zero;					//开始点击

	private Quaternion lastQuaternion = Quaternion.identity;						//开始记录的角度



	/// <summary>
	/// 页面创建
	/// </summary>
	public override void OnPanelCreate()
	{
		base.OnPanelCreate();

		listView.Init();

		//UIToggle点击返回
		btnBack.onClick.AddListener(() => {
			if (ChoicePanel.activeSelf) {
				ChoicePanel.SetActive(false);
				mapback.SetActive(true);
			} else {
				Shut();
			}
		});


		//开始闯关按钮
		btnStart.onClick.AddListener(() => {
			CheckGoldIsEnough();		//检查金币是否足够
		});

		preparePane.transform.GetChild(0).localScale = Vector3.one;			//点击的准备面板

	}



	void Update()
	{
	}

	/// <summary>
	/// 检查金币是否足够
	/// </summary>
	void CheckGoldIsEnough()
	{
		// A cost of 0 skips the server charge entirely.
		if(currentLevelData.NeedCoinNum == 0)		//免费
		{
			LoadLevel();
		}
		else {
			UITipsWindow.Instance.ShowDialogLoading("loading...");
			// The server answers with one int. 0 lets the level load, and any other code shows the
			// not-enough-currency message.
			BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("before_advance_account_level"), (b) => {
				int code = MessageData.CreateMessage(b).GetInt();

				if (code == 0) {
					UITipsWindow.Instance.CloseDialogLoading();
					LoadLevel();
				} else {
					UITipsWindow.Instance.ShowDialog("没有足够的金币或钻石");
				}

			}, (e) => {
				UITipsWindow.Instance.ShowDialog(e);
			}, () => {
				// Payload: the user id, then the level id.
				MessageData data = new MessageData();
				data.AddInt(XUserInfoManager.XUserInfo.id);
				data.AddInt(currentLevelData.LevelID);
				return data;
			});
		}
	}

	/// <summary>
	/// 加载关卡
	/// </summary>
	private void LoadLevel()
	{
		UITipsWindow.Instance.ShowDialogLoading("loading...");
		//加载场景
		BerryNetObj.Instance.HttpGetBytes(userLevelVo.levelurl, (b) => {
			UITipsWindow.Instance.CloseDialogLoading();
			GameCenter.Instance.PutSceneInfo(b);							//关卡信息
			GameCenter.Instance.PutPalyerLevel(userLevelVo);				//推入用户信息
			GameCenter.Instance.GameStatus = GameStatus.Story;
			XMainScenes.Instance.number = "0";
			XMainScenes.Instance.locationNumber = currentLevelData.LevelID;
			GameCenter.Instance.LoadSceneAsync("EditScene");

		}, (e) => {
			UITipsWindow.Instance.ShowDialog(e);
		});
	}

	/// <summary>
	/// 显示页面
	/// </summary>

	public override void OnPanelDisplay()
	{
		base.OnPanelDisplay();
		// Each display starts on the map view, with the level list hidden.
		ChoicePanel.SetActive(false);

	}

	/// <summary>
	/// 页面刷新
	/// </summary>
	public override void OnPanelRefersh()
	{
		//判断进度
		BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("syn_user_info"), (b) => {
			MessageData.CreateMessage(b).Pakcet2Object(XUserInfoManager.XUserInfo);
			if (currentChapter != -1) {
				Debug.LogError("刷新" + currentChapter);
				preparePane.SetActive(!GameCenter.Instance.lastIsVectory);
				listView.MoveTo(XUserInfoManager.XUserInfo.officialNum);
				// ShowAdventureList ends with its own MoveTo, which runs after the one above.
				ShowAdventureList(currentChapter);
				mapback.SetActive(GameCenter.Instance.lastIsVectory);
			}
		}, (e) => {
			
		}, () => {
			return XUserInfoManager.XUserInfo.id;
		});

		
	}


	/// <summary>
	/// 页面关闭
	/// </summary>
	public override void OnPanelShut()
	{
		base.OnPanelShut();
		listView.ClearItems();
		// A later refresh therefore treats the last game as won and shows the map rather than the
		// prepare pane.
		GameCenter.Instance.lastIsVectory = true;
	}

	/// <summary>
	/// 展示当前章节列表
	/// </summary>

	public void ShowAdventureList(int chapter)
	{
		currentChapter = chapter;

		ChoicePanel.SetActive(true);
		mapback.SetActive(false);

		listView.ClearItems();

		// Picks levels whose LevelSections equals chapter. chapter / 1000 selects the preview
		// texture: for example, 2000 gives "ui_adventure_chapter2".
		List<LevelData> items = ChartManager.Instance.GetLevelData().FindAll((LevelData v1) => {
			return v1.LevelSections == chapter;
		});

		for (int i = 0; i < items.Count; i++) {
			UIAdventureItem item = listView.AddItem<UIAdventureItem>();
			item.SetLevelName(items[i].LevelName);
			item.SetLevelTexture(AssetManager.Instance.LoadSprite("ui_adventure_chapter" + chapter / 1000, "Texture/2019/UI/ui_adventure_chapter" +
				(chapter / 1000)));
			Debug.Log(XUserInfoManager.XUserInfo.officialNum);
			// A level is locked when its index in the full level list exceeds officialNum. For
			// example, with officialNum 3, index 3 is open and index 4 is locked.
			item.SetStatus(XUserInfoManager.XUserInfo.officialNum < ChartManager.Instance.GetLevelData().IndexOf(items[i]));
			SetUIAdventureItemClick(item.GetComponent<Button>(), items[i]);
		}
		int chapterNumber = chapter/1000;
		// Chapter 1 passes officialNum straight to GetPageIndex. Other chapters divide it by 6 ×
		// chapterNumber first. For example, chapter 2000 with officialNum 14 gives 14 / 12 = 1,
		// which maps to 0.095.
		listView.MoveTo(chapterNumber == 1?GetPageIndex(XUserInfoManager.XUserInfo.officialNum):GetPageIndex(XUserInfoManager.XUserInfo.officialNum/ (6*chapterNumber)));

	}

	/// <summary>
	/// 根据关卡数设置列表数值
	/// </summary>
	/// <param name="index"></param>
	/// <returns></returns>
	public float GetPageIndex(int index)
	{
		// Maps page indices 0–5 to normalized scroll positions. Any other index falls back to 0.
		float position = 0.0f;

		switch (index) {
			case 0:			//第一张图
				position = 0.000f;
				break;
			case 1:			//第2张图
				position = 0.095f;
				break;
			case 2:			//第三张图
				position = 0.365f;
				break;
			case 3:
				position = 0.635f;
				break;
			case 4:
				position = 0.910f;
				break;
			case 5:
				position = 1.0f;
				break;
		}
	
		return position;
	}

	/// <summary>
	/// 设置UIAdvetureItem按钮的点击事件
	/// </summary>
	/// <param name="btn"></param>
	/// <param name="levelData"></param>
	public void SetUIAdventureItemClick(Button btn, LevelData levelData)
	{
		// Clearing first means a reused button runs only this level's handler.
		btn.onClick.RemoveAllListeners();
		btn.onClick.AddListener(() => {
			currentLevelData = levelData;
			BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_advance_level"), (b) => {
				preparePane.SetActive(true);
				textLeveName.text = levelData.LevelName;
				
				userLevelVo = new UserLevelVo();			//protobuff信息
				MessageData.CreateMessage(b).Pakcet2Object(userLevelVo);

				//金币
				imgDemand.sprite = levelData.NeedCoinType == 0?AssetManager.Instance.LoadSprite(string.Empty, "Texture/2019/UI/ui_icon_gold"):
					AssetManager.Instance.LoadSprite(string.Empty, "Texture/2019/UI/ui_main_diamend");
				textDemand.text = levelData.NeedCoinNum == 0?"免费":string.Empty+levelData.NeedCoinNum;
				// isfirstpass 0 shows the first-clear reward. Any other value shows the normal
				// reward.
				if (userLevelVo.isfirstpass == 0) {			//第一次通关
					imgReward.sprite = levelData.FirstRewardCoinType == 0 ? AssetManager.Instance.LoadSprite(string.Empty, "Texture/2019/UI/ui_icon_gold") :
						AssetManager.Instance.LoadSprite(string.Empty, "Texture/2019/UI/ui_main_diamend");
					textReward.text = levelData.FirstRewardCoinNum+string.Empty;
				} else {									//第n次通关
					imgReward.sprite = levelData.NormalRewardCoinType == 0 ? AssetManager.Instance.LoadSprite(string.Empty, "Texture/2019/UI/ui_icon_gold") :
						AssetManager.Instance.LoadSprite(string.Empty, "Texture/2019/UI/ui_main_diamend");
					textReward.text = levelData.NormalRewardCoinNum + string.Empty;
				}
			}, (e) => {
				UITipsWindow.Instance.ShowDialog(e);
			}, () => {
				MessageData data = new MessageData();
				data.AddInt(XUserInfoManager.XUserInfo.id);
				data.AddInt(levelData.LevelID);
				return data;
			});

		});

	}



	public void Dialog()
	{
		UITipsWindow.Instance.ShowDialog("正式版-敬请期待");
	}

	private void SetMapRatation(float value)
	{
		// Rotation is rebuilt from the drag-start angle each call, so it is absolute rather than
		// cumulative. It turns by clamp(value, ±1.3) × 90°. For example, 0.5 gives 45°, and 2 is
		// clamped to 1.3, giving 117°.
		mapback.transform.rotation = lastQuaternion;

		value = Mathf.Clamp(value, -1.3f, 1.3f);

		mapback.transform.Rotate(Vector3.back, value * 90);
	}

	#region Drag Method
	/// <summary>
	/// 拖动
	/// </summary>
	/// <param name="eventData"></param>
	public void OnDrag(PointerEventData eventData)
	{
		if (isAnimation || ChoicePanel.activeSelf) return;
		// Dragging left makes the value negative, which rotates the other way.
		tranValue = (eventData.position.x - startPress.x) / (Screen.width / 3);

		SetMapRatation(tranValue);
	}
	/// <summary>
	/// 开始拖拽
	/// </summary>
	/// <param name="eventData"></param>
	public void OnBeginDrag(PointerEventData eventData)
	{
		if (isAnimation || ChoicePanel.activeSelf) return;
		startPress = eventData.pressPosition;
		lastQuaternion = mapback.transform.rotation;
	}

	/// <summary>
	/// 结束拖拽
	/// </summary>
	/// <param name="eventData"></param>
	public void OnEndDrag(PointerEventData eventData)
	{
		if (isAnimation || ChoicePanel.activeSelf) return;
		// Beyond ±0.1 the map flips to ±1 (90°). Otherwise it springs back to 0.
		if (Mathf.Abs(tranValue) > 0.1f) {
			FlipToOne(tranValue, tranValue >= 0f ? 1 : -1);
		} else {
			FlipToZero(tranValue);
		}
		tranValue = 0;
	}
	/// <summary>
	/// 动画回到初始位置
	/// </summary>
	/// <param name="value"></param>
	private void FlipToZero(float value)
	{
		isAnimation = true;
		StartCoroutine(HTimer.InTimingPa(0.3f, (float t) => {
			// value is overwritten each tick, so each step lerps from the previous result rather
			// than from the release value. The completion callback snaps to exactly 0.
			value = Mathf.Lerp(value, 0f, t / 0.3f);
			SetMapRatation(value);
		}, () => {
			SetMapRatation(0f);
			isAnimation = false;
		}));

	}

	/// <summary>
	/// 动画翻页
	/// </summary>
	/// <param name="value"></param>
	/// <param name="target"></param>
	private void FlipToOne(float value, float target)
	{
		isAnimation = true;
		StartCoroutine(HTimer.InTimingPa(0.15f, (float t) => {
			// Lerps from the fixed release value to ±1. The end callback snaps to the target, and
			// the next drag captures that rotation as its start.
			SetMapRatation(Mathf.Lerp(value, target, t / 0.15f));
		}, () => {
			SetMapRatation(target);
			isAnimation = false;
		}));

	}
	#endregion








}

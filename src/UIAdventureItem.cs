/*
 * Displays one level entry in the adventure list: its name, its preview sprite and a lock overlay.
 * The scroll listener callbacks are empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAdventureItem : MonoBehaviour, OnScrollChangeListener{

	public Text textLevelName;

	public Image imagePreview;

	public GameObject golock;

	public void OnScrollChange(float x, float y)
	{
	}

	public void OnScrollDrag(float x, float y)
	{
	}

	public void OnScrollDragBegin(float x, float y)
	{
	}

	public void OnScrollDragEnd(float x, float y)
	{
	}

	/// <summary>
	/// 设置关卡名称
	/// </summary>
	/// <param name="levelName"></param>
	public void SetLevelName(string levelName)
	{
		textLevelName.text = levelName;

	}

	/// <summary>
	/// 设置关卡图片
	/// </summary>
	/// <param name="sprite"></param>
	public void SetLevelTexture(Sprite sprite)
	{
		imagePreview.sprite = sprite;
	}

	/// <summary>
	/// 设置按钮状态
	/// </summary>
	/// <param name="status"></param>
	public void SetStatus(bool status)
	{
		// true means locked: the lock shows and the Button is disabled. false reverses both. A
		// Button component on the same GameObject is required.
		if (status)
		{
			golock.SetActive(true);
			GetComponent<Button>().interactable = false;
		}
		else
		{
			golock.SetActive(false);
			GetComponent<Button>().interactable = true;

		}

	}







}

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A cell of the editor's item palette: shows an item kind; pressing it tells the palette; dragging it scrolls
/// the palette.
/// </summary>
public class UISceneItem : UIButtonItem, IPointerDownHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public delegate void OnPointDown(UISceneItem item);

    public OnPointDown onPointDownEvent;
    public bool isClick;
    public SceneItemChart chart;
    public Text text;

    public void SetItemInfo(SceneItemChart info)
    {
        chart = info;
        name = info.id;
        if (text != null)
        {
            text.text = info.name;
        }
        GetComponent<Image>().sprite = AssetManager.Instance.LoadSprite(info.id, "Texture/Item/" + info.id);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isClick = true;
        if (onPointDownEvent != null)
        {
            onPointDownEvent(this);
        }
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of the adventure list: an official level. Its lock (Image_BG shown, button on) is opened by the list;
/// a click plays the level as story.
/// </summary>
public class XUIAdventureItem : MonoBehaviour
{
    public UIText uITextNumber;
    public UIText uITextName;
    public Image imageIcon;
    public Button button;
    private AdventureTables adventure;

    private void Awake()
    {
        if (button == null)
        {
            button = GetComponentInChildren<Button>(true);
        }
        button.onClick.AddListener(StartLevel);
    }

    public void SetInfo(int number, AdventureTables row)
    {
        adventure = row;
        uITextNumber.text = number.ToString();
        uITextName.text = row.name;
        imageIcon.sprite = AssetManager.Instance.LoadSprite(row.icon, "Texture/Adventure/" + row.icon);
    }

    /// <summary>
    /// Downloads the official level and plays it as story; the finish screen reads its id from locationNumber.
    /// </summary>
    private void StartLevel()
    {
        XUserLevelVo level = new XUserLevelVo { levelId = adventure.id, levelName = adventure.name, levelUrl = HttpUrls.GetURL("level/" + adventure.id) };
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpGetBytes(level.levelUrl, (bytes) =>
        {
            UITipsWindow.Instance.CloseDialogLoading();
            XMainScenes.Instance.number = "0";
            XMainScenes.Instance.locationNumber = adventure.id;
            GameCenter.Instance.PutSceneInfo(bytes);
            GameCenter.Instance.PutPalyerLevel(level);
            GameCenter.Instance.GameStatus = GameStatus.Story;
            GameCenter.Instance.LoadSceneAsync("EditScene");
        }, (error) =>
        {
            UITipsWindow.Instance.ShowDialog(error, true);
        });
    }
}

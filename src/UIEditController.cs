using UnityEngine;

/// <summary>
/// Runs the edit scene as the game's status says: Edit opens the saved level (or a new one) in the editor, the
/// view on the middle of the first area; Test, Gaming and Story play the level handed to GameCenter.
/// </summary>
public class UIEditController : MonoBehaviour
{
    public static UIEditController Instance;

    public EditMesh editMesh;

    private void Awake()
    {
        Instance = this;
        if (editMesh == null)
        {
            editMesh = GetComponentInChildren<EditMesh>();
        }
    }

    private void Start()
    {
        GameStatus status = GameCenter.Instance.GameStatus;
        bool play = status != GameStatus.Edit;
        UIEditMainWindow editWindow = HWindowManager.Instance.GetWindow<UIEditMainWindow>();
        UIControlWindow controlWindow = HWindowManager.Instance.GetWindow<UIControlWindow>();
        EditSceneInfo info = play ? GameCenter.Instance.mEditSceneInfo
            : ChartManager.selectEditMap == string.Empty ? new EditSceneInfo() : ChartManager.Instance.ReadScene(ChartManager.selectEditMap);
        if (play)
        {
            editWindow.Shut();
        }
        else
        {
            controlWindow.Shut();
            editWindow.Display();
            editWindow.GetComponentInChildren<UIEditBar>(true).SetEditButtonListener(SceneEditController.Instance);
        }
        StartCoroutine(LoadThenOpen(info, play, controlWindow));
    }

    private System.Collections.IEnumerator LoadThenOpen(EditSceneInfo info, bool play, UIControlWindow controlWindow)
    {
        yield return StartCoroutine(editMesh.LoadLevel(info, play));
        HWindowManager.Instance.GetWindow<UIDynamicWindow>().Shut();
        if (play)
        {
            controlWindow.Display();
        }
        else
        {
            HWindowManager.Instance.GetWindow<UIEditMainWindow>().ShowLevelSettings();
            Camera.main.transform.position = new Vector3(EditMesh.AreaWidth / 2, EditMesh.AreaHeight / 2, Camera.main.transform.position.z);
        }
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A run of the level: StartGame creates the characters at the start point, puts the items in play and starts
/// the clock; a character reaching the goal item finishes the level; GameOver stops the clock.
/// </summary>
public class InitGame : MonoBehaviour
{
    public static InitGame Instance;

    /// <summary>
    /// The item kind that marks where the characters start, and the one they must reach.
    /// </summary>
    public string startItemId = "1001";
    public string goalItemId = "1002";
    /// <summary>
    /// Seconds of the run, with the time bonuses taken off.
    /// </summary>
    public float gameTime;
    public float gameTimeOffset;
    private float startTime;
    private bool running;

    private void Awake()
    {
        Instance = this;
    }

    public void StartGame()
    {
        CharacterManager manager = CharacterManager.Instance;
        manager.DestroyPlayers();
        EditMesh.Instance.ShutDownPhysics();
        for (int i = 0; i < manager.palyerPres.Count; i++)
        {
            manager.AddPlayer(manager.CreatePlayerByIndex(i));
        }
        SceneItemBase start = EditMesh.Instance.GetAllSceneItem().Find(v => v.ID == startItemId);
        manager.SetPlayerPos(start == null ? Vector2.zero : start.mScenePos + Vector2.up);
        manager.InitPlayer();
        UIControlWindow window = HWindowManager.Instance.GetWindow<UIControlWindow>();
        Toggle[] toggles = window.toggles_Content.GetComponentsInChildren<Toggle>(true);
        for (int i = 0; i < toggles.Length; i++)
        {
            toggles[i].gameObject.SetActive(i < manager.GetPlayerCount());
            toggles[i].interactable = true;
        }
        window.toggles_Content.SetToggleSelect(index =>
        {
            manager.ChangePlayer(index);
            window.Refresh_text_skillCount();
        });
        window.toggles_Content.SetToggleIndex(0);
        manager.ChangePlayer(0);
        EditMesh.Instance.StartPhysics();
        gameTimeOffset = 0;
        gameTime = 0;
        startTime = Time.time;
        running = true;
        window.Refresh_text_skillCount();
    }

    public void GameOver()
    {
        running = false;
    }

    private void Update()
    {
        if (!running)
        {
            return;
        }
        gameTime = Time.time - startTime + gameTimeOffset;
        UIControlWindow window = HWindowManager.Instance.GetWindow<UIControlWindow>();
        if (window != null)
        {
            window.SetTimeText(GameUtils.IntToTiemrStr((int)gameTime));
        }
        CheckGoal();
    }

    /// <summary>
    /// A living character in the goal's cell finishes the level.
    /// </summary>
    private void CheckGoal()
    {
        SceneItemBase goal = EditMesh.Instance.GetAllSceneItem().Find(v => v.ID == goalItemId);
        CharacterBase player = CharacterManager.Instance.currentPlayer;
        if (goal == null || player == null || !player.gameObject.activeInHierarchy)
        {
            return;
        }
        if (Vector2.Distance(player.transform.position, goal.transform.position) < 0.75f)
        {
            GameOver();
            GameCenter.Instance.lastIsVectory = true;
            HWindowManager.Instance.GetWindow("Canvas_LevelFinish").Display(true);
        }
    }
}

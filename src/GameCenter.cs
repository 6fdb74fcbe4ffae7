using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Kept across scenes: the game's status, the level handed to the edit scene and the level being played.
/// </summary>
public class GameCenter : MonoBehaviour
{
    public static GameCenter Instance;

    public GameStatus GameStatus { get; set; }

    /// <summary>
    /// The level being played, read by the finish and fail screens.
    /// </summary>
    public XUserLevelVo userLevelVo = new XUserLevelVo();
    public XLevelDetailsVo xLevelDetailsVo;
    /// <summary>
    /// The level the edit scene plays (from its downloaded bytes).
    /// </summary>
    public EditSceneInfo mEditSceneInfo = new EditSceneInfo();
    public bool lastIsVectory;

    private void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public AsyncOperation LoadSceneAsync(string sceneName)
    {
        return SceneManager.LoadSceneAsync(sceneName);
    }

    /// <summary>
    /// Takes a downloaded level's bytes as the level to play.
    /// </summary>
    public void PutSceneInfo(byte[] bytes)
    {
        mEditSceneInfo = new EditSceneInfo();
        MessageData.CreateMessage(bytes).Pakcet2Object(mEditSceneInfo);
    }

    public void PutPalyerLevel(XUserLevelVo level)
    {
        userLevelVo = level;
    }

    public void PutPalyerLevel(UserLevelVo level)
    {
        userLevelVo = new XUserLevelVo { levelId = level.levelId, levelUrl = level.levelurl };
    }

    public void PutPalyerLevelID(XLevelDetailsVo details)
    {
        xLevelDetailsVo = details;
    }
}

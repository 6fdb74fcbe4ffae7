/*
 * Keeps the list of spawned characters, which one the player controls, and the UIDs of those that
 * have died. Characters are cloned from the palyerPres prefabs, registered through AddPlayer, and
 * switched by the E key, by UI toggle index or after a death. Switching sets isHold on the
 * characters that are left behind and clears it on the chosen one, then points the camera at the
 * chosen one. PlayerDead fires the death event, asks the lifecycle listener whether the character
 * is reborn, records the death, and either gives control to a free toggle's character or ends the
 * game. onPlayerDeadEvent is created in Start, so PlayerDead needs Start to have run first.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 角色管理器
/// </summary>
public class CharacterManager:MonoBehaviour
{
    //单例
    public static CharacterManager Instance = null;
    /// <summary>
    /// 当前玩家角色
    /// </summary>
    public CharacterBase currentPlayer;
    /// <summary>
    /// 角色预制体列表
    /// </summary>

    public List<CharacterBase> palyerPres;

    //角色列表
    private List<CharacterBase> characters = new List<CharacterBase>();
    //死亡角色列表
    private List<string> deadPlayers = new List<string>();

    /// <summary>
    /// Rolling cursor into characters, always read modulo characters.Count. ChangePlayer(int) sets
    /// it directly, so later E presses continue from there.
    /// </summary>
    private int count = 0;

    /// <summary>
    /// 角色生命周期回调
    /// </summary>
    private IPlayerLifeCycleListener playerLifeCycleListner;

    //角色死亡事件
    private BerryEvent onPlayerDeadEvent;

    void Awake()
    {
        // Set in Awake so that other components can reach the manager from their own Start.
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        onPlayerDeadEvent = BerryEventSystem.CreateBerryEvent("playerDeadEvent");
    }
	
	// Update is called once per frame
	void Update () {
	    // Pressing E cycles to the next living character.
	    if(Input.GetKeyDown(KeyCode.E))
        {
            ChangePlayer();
        }
	}


    /// <summary>
    /// 设置角色生命周期监听回掉
    /// </summary>
    /// <param name="listener">监听</param>
    public void SetPlayerLifeCycleListner(IPlayerLifeCycleListener listener)
    {
        playerLifeCycleListner = listener;
    }
    /// <summary>
    /// 获得角色数量
    /// </summary>
    public int GetPlayerCount()
    {
        return characters.Count;
    }

    public int GetDeadPlayerCount()
    {
        return deadPlayers.Count;
    }
    /// <summary>
    /// 切换玩家角色
    /// </summary>
    public void ChangePlayer()
    {
        //角色过少不给切换
        if (characters.Count - deadPlayers.Count < 2)
        {
            // Example: with 3 characters and 2 dead, 3 - 2 = 1 living, so there is nothing to
            // switch to. With two or more living, the search loop below is sure to find a living
            // character.
            return;
        }

        currentPlayer.mHContoller.isHold = true;
        // Skips dead UIDs. Example: 3 characters, count 2, characters[0] dead. count becomes 3 (3
        // % 3 = 0, dead), then 4 (4 % 3 = 1, alive), so the loop stops on index 1.
        do { ++count; } while (deadPlayers.Contains(characters[count % characters.Count].UID));
        CharacterBase nextPlayer = characters[count % characters.Count];
        nextPlayer.mHContoller.isHold = false;
        CameraController.Instacne.character = nextPlayer.gameObject;
        currentPlayer = nextPlayer;
        // Keeps the UI toggle on the same modulo index as the selected character.
        HWindowManager.Instance.GetWindow<UIControlWindow>().toggles_Content.SetToggleIndex(count % characters.Count);
    }

    /// <summary>
    /// 切换玩家角色
    /// </summary>
    /// <param name="index">切换角色数组的下标</param>
    public void ChangePlayer(int index)
    {
        count = index;
        // Every other character is held, so after this loop only characters[index] takes input.
        // deadPlayers is not checked here.
        for(int i = 0; i < characters.Count; ++i)
        {
            if (i == index)
            {
                characters[i].mHContoller.isHold = false;
                CameraController.Instacne.character = characters[i].gameObject;
                currentPlayer = characters[i];
            }
            else {
                characters[i].mHContoller.isHold = true;
            }
        }
    }
    /// <summary>
    /// 创建角色
    /// </summary>
    /// <param name="id">选择角色id</param>
    public CharacterBase CreatePlayerByID(string id)
    {
        // The id must match some prefab's UID. Find returns null otherwise, and the next line
        // would throw.
        CharacterBase player = palyerPres.Find((v1) =>
        {
            return v1.UID == id;
        });
        // Returns the CharacterBase of the new clone. The clone is not registered; AddPlayer has
        // to be called for it.
        return Instantiate(player.gameObject).GetComponent<CharacterBase>();
    }

    public CharacterBase CreatePlayerByIndex(int index)
    {
        CharacterBase player = palyerPres[index];
        return Instantiate(player.gameObject).GetComponent<CharacterBase>();
    }

    /// <summary>
    /// 添加新角色
    /// </summary>
    /// <param name="character">角色</param>
    public void AddPlayer(CharacterBase character)
    {
        // The first character has no previous currentPlayer to hold.
        if (characters.Count > 0)
        {
            // The current character is held, since AddPlayer makes the newest one current.
            currentPlayer.mHContoller.isHold = true;
        }
        characters.Add(character);
        currentPlayer = character;
        CameraController.Instacne.character = currentPlayer.gameObject;
        character.mSkillUseCount = 999;
    }

    public int GetPlayerIndex(CharacterBase character)
    {
        // Returns -1 for a character that was never added.
        return characters.IndexOf(character);
    }

    /// <summary>
    /// 清空角色
    /// </summary>
    public void ClearPlayer()
    {
        // Drops only the references. DestroyPlayers is the method that also destroys the game
        // objects.
        characters.Clear();
        deadPlayers.Clear();
    }

    public void DestroyPlayers()
    {
        for(int i = 0; i < characters.Count; i++)
        {
            Destroy(characters[i].gameObject);
        }
        // Destroy is deferred to the end of the frame, so clearing the lists right after it is
        // fine.
        ClearPlayer();
    }

    public bool CheckPlayerRebrith(CharacterBase role)
    {
        bool isDead = true;
        if (playerLifeCycleListner != null)
        {
            isDead = !playerLifeCycleListner.OnCheckPlayerRebirth(role);
        }
        // The two negations cancel out. With no listener the result is false; otherwise it is the
        // listener's answer.
        return !isDead;
    }

    public void PlayerDead(CharacterBase role,bool isGray = true)
    {

        //当角色死亡时处于等待点则等待点复活角色
        onPlayerDeadEvent.Invoke();
        // The event above fires in every case, rebirth included. A reborn character returns here
        // without being marked dead and stays active.
        if (isGray&&CheckPlayerRebrith(role))
        {
            return;
        }

        // Only gray deaths play the sound and count as dead. A non-gray call still moves control
        // on and deactivates the role.
        if (isGray)
        {
            AudioManager.Instance.PlayAudioClip(AssetManager.Instance.LoadAudioClip(ChartManager.Instance.FindAudioInfoByID(23).Audiopath));
            deadPlayers.Add(role.UID);
        }


        // Returns -1 when no toggle is free.
        int freeIndex = HWindowManager.Instance.GetWindow<UIControlWindow>().toggles_Content.GetFreeToggleIndex();
        if (freeIndex != -1)//还有可用角色时直接切换给该角色
        {
            HWindowManager.Instance.GetWindow<UIControlWindow>().toggles_Content.SelectToggle(freeIndex);
            // The toggle index is used directly as an index into characters.
            Instance.ChangePlayer(freeIndex);
        }
        else if (isGray)
        {
            // The game ends only on a gray death with no free toggle.
            InitGame.Instance.GameOver();
            HWindowManager.Instance.GetWindow("Canvas_LevelFinish").Display(false);
            AudioManager.Instance.PlayAudioClip(AssetManager.Instance.LoadAudioClip(ChartManager.Instance.FindAudioInfoByID(29).Audiopath));
        }
        // Reached on every path except the rebirth return.
        role.gameObject.SetActive(false);
    }

    /// <summary>
    /// 初始化角色
    /// </summary>
	public void InitPlayer()
    {
        for (int i = 0; i < characters.Count; ++i)
        {
            characters[i].PlayerReset();
        }
        Debug.Log(11111);
        // Every character counts as living again after the reset.
        deadPlayers.Clear();
    }

    public void SetPlayerPos(Vector2 center)
    {
        if (characters.Count == 1)
        {
            characters[0].transform.position = center;
            return;
        }
           
        for (int i = 0; i < characters.Count; ++i)
        {
            // Spaces the characters one unit apart, starting one unit left of center. Example:
            // center (5,2) with 3 characters gives x = 4, 5, 6 at y 2.
            characters[i].transform.position = new Vector2(center.x - 1 + i, center.y);
           
        }
    }
}

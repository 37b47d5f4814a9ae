/*
 * Runs the game loop: an input state machine moves between main menu, level play, challenge play,
 * pause and game over. While Running is true, each frame moves the player sideways, plays a timed
 * jump arc and restarts when the player passes the background's right edge. Level loading goes to
 * MxLevelMgr, which branches on gameMode, so gameMode must be set before it is called. Death
 * counts, challenge lives and best results are kept in PlayerPrefs. OnLoadLevel recomputes the
 * jump length and spin speed from the current MxLevel.
 */
using UnityEngine;

/// <summary>
/// 管理游戏逻辑的类
/// </summary>
public class MxGameMgr : MonoBehaviour
{
    /// <summary>
    /// 游戏状态枚举
    /// </summary>
    public enum gameState
    {
        MainMenu,
        Game,
        Challenge,
        Pause,
        GameOver,
    }

    /// <summary>
    /// Instance is assigned at construction so other components can reach this manager; if several
    /// are constructed, the last one wins. Running starts true, so outside Game mode play runs
    /// without a menu.
    /// </summary>
    public MxGameMgr()
    {
        Instance = this;

        Running = true;
    }

    /// <summary>
    /// 单例
    /// </summary>
    public static MxGameMgr Instance;

    /// <summary>
    /// 游戏模式枚举
    /// </summary>
    public Mode mode;

    /// <summary>
    /// 背景游戏对象
    /// </summary>
    public GameObject Background;
    /// <summary>
    /// 玩家游戏对象
    /// </summary>
    public GameObject Player;
    /// <summary>
    /// 第一关的游戏对象
    /// </summary>
    public GameObject start;
    /// <summary>
    /// 最后一关的游戏对象
    /// </summary>
    public GameObject end;
    /// <summary>
    /// 观察机位的摄像机
    /// </summary>
    public Camera MainCamera;

    /// <summary>
    /// 游戏当前状态
    /// </summary>
    public gameState gs;

    /// <summary>
    /// 上一次跳跃的位置
    /// </summary>
    private Vector3 m_lastJumpPosition;

    /// <summary>
    /// 是否记录上一次跳跃的位置
    /// </summary>
    private bool m_recordLastJumpPosition;

    /// <summary>
    /// 跳跃的时间
    /// </summary>
    private float m_jumpTime;

    /// <summary>
    /// 游戏是否在运行
    /// </summary>
    public bool Running { get; set; }

    public float RotationAngle = 360.0f;
    private float m_rotationSpeed;

    /// <summary>
    /// 玩家对象y轴方向的高度
    /// </summary>
    private float m_playerY;

    /// <summary>
    /// 系统初始化时玩家的绝对坐标
    /// </summary>
    private Vector3 m_bornPosition;

    /// <summary>
    /// 玩家对象是否正在跳跃
    /// </summary>
    private bool m_isJumping;

    /// <summary>
    /// 玩家起跳到正在跳跃的时间
    /// </summary>
    private float m_jumpingTime;

    /// <summary>
    /// Selects which death counter DeadTimes reads and writes, and which branch MxLevelMgr takes
    /// when loading.
    /// </summary>
    public GameMode gameMode { get; set; }

    /// <summary>
    /// 是否已经开始起跳
    /// </summary>
    private bool m_startJump;

    /// <summary>
    /// 普通模式的死亡次数
    /// </summary>
    private int m_deadTimes;
    /// <summary>
    /// 挑战模式的死亡次数
    /// </summary>
    private int m_challengeDeadTimes;

    /// <summary>
    /// 死亡次数属性
    /// </summary>
    public int DeadTimes
    {
        get
        {
            if (gameMode == GameMode.Level)
            {
                return m_deadTimes;
            }
            else
            {
                return m_challengeDeadTimes;
            }
        }
        set
        {
            // In level mode the count is saved and shown directly. In challenge mode every
            // assignment, including the one in Challenge, also spends one life from CanDeathTimes
            // and shows what is left.
            if (gameMode == GameMode.Level)
            {
                m_deadTimes = value;
                PlayerPrefs.SetInt("DeadTimes", value);
                MxUIMgr.Instance.DeadTimes.text = value.ToString();
            }
            else
            {
                m_challengeDeadTimes = value;
                PlayerPrefs.SetInt("ChallengeDeadTimes", value);

                int canDeathTimes = PlayerPrefs.GetInt("CanDeathTimes", 0) - 1;
                PlayerPrefs.SetInt("CanDeathTimes", canDeathTimes);
                MxUIMgr.Instance.DeadTimes.text = canDeathTimes.ToString();
                // Trace with CanDeathTimes at 1: starting a challenge takes it to 0, and the first
                // death takes it to -1. That lands here, resets the lives to 1 and the count to 0,
                // and ends the challenge.
                if (canDeathTimes < 0)
                {
                    if (PlayerPrefs.GetInt("CanDeathTimes", 0) <= 0)
                    {
                        PlayerPrefs.SetInt("CanDeathTimes", 1);
                    }
                    PlayerPrefs.SetInt("ChallengeDeadTimes", 0);

                    ChallengeGameOver();
                }
            }
        }
    }
    
	/// <summary>
    /// Monobehavour的Start方法
    /// </summary>
    void Start()
    {
        gs = gameState.MainMenu;
        // A missing or non-positive life count becomes 1 before anything reads it.
        if (PlayerPrefs.GetInt("CanDeathTimes", 0) <= 0)
        {
            PlayerPrefs.SetInt("CanDeathTimes", 1);
        }

        Init();
        if (mode == Mode.Game)
        {
            ShowMain();
        }

        InitCamera();
    }

    private void InitCamera()
    {
        Screen.orientation = ScreenOrientation.LandscapeLeft;

        // Fits the orthographic camera to the background's width: an x scale of 16 and aspect 16/9
        // give size 8 / 1.78 = 4.5, a view 9 high. The start and end objects are then scaled to 16
        // by 9 and centred at the origin.
        float halfWidth = Background.transform.localScale.x * 0.5f;
        float size = halfWidth / MainCamera.aspect;
        MainCamera.orthographicSize = size;
        start.transform.localScale = new Vector3(halfWidth * 2.0f, size * 2.0f, 1.0f);
        start.transform.position = new Vector3(0.0f, 0.0f, start.transform.position.z);
        end.transform.position = start.transform.position;
        end.transform.localScale = start.transform.localScale;
    }

    void Init()
    {
        // Built from scales alone, with the background taken as centred at the origin: a
        // background 16 by 9 and a player 1 high give y = -4.5 + 0.5 = -4 and a birth point of
        // (-8, -4, 0).
        m_playerY = -Background.transform.localScale.y * 0.5f + Player.transform.localScale.y * 0.5f;
        m_bornPosition = new Vector3(-Background.transform.localScale.x * 0.5f, m_playerY, 0.0f);
        Player.transform.position = m_bornPosition;
    }

    public void ShowMain()
    {
        MxUIMgr.Instance.ShowMainUI();
        Running = false;  //@性能优化
        if (MxLevel.Instance != null)
        {
            MxLevel.Instance.gameObject.SetActive(false);
        }
    }

    public void ShowGame()
    {
        Player.SetActive(true);

        Background.SetActive(true);

        Running = true;

        MxUIMgr.Instance.ShowGameUI();
    }

    public void ShowComplete()
    {
        Running = false;
        MxUIMgr.Instance.ShowCompleteUI();
    }

    /// <summary>
    /// Monobehavour的Update方法
    /// </summary>
    void Update()
    {
        // Input is polled before the Running check so menu, pause and game-over keys work while
        // play is stopped. Update still runs when Time.timeScale is 0, which is how pause is left.
        inputButton();
        if (!Running)
        {
            return;
        }

        UpdatePlayerRotation();
        UpdatePlayerPosition();
        UpdateJump();

        if (!m_isJumping)
        {
            // A fresh press sets m_startJump, which only Reborn clears. After the first press,
            // holding the button jumps again at each landing.
            if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.JoystickButton0))
            {
                BeginJump();
            }
            if (Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.JoystickButton0))
            {
                Jump();
            }
        }
    }

    private void inputButton()
    {
        // gs is set here before each call because NewGame, Challenge and ContinueGame do not set
        // it.
        if (gs == gameState.MainMenu)
        {
            if (Input.GetKeyDown(KeyCode.JoystickButton0))
            {
                gs = gameState.Game;
                NewGame();
            }
            else if (Input.GetKeyDown(KeyCode.JoystickButton1))
            {
                gs = gameState.Challenge;
                Challenge();
            }
            else if (Input.GetKeyDown(KeyCode.JoystickButton2))
            {
                gs = gameState.Game;
                ContinueGame();
            }
        }
        else if (gs == gameState.Game || gs == gameState.Challenge)
        {
            // A timeScale of 0 also freezes deltaTime-based motion. Every way out of Pause
            // restores it to 1.
            if (Input.GetKeyDown(KeyCode.Menu))
            {
                gs = gameState.Pause;
				MxUIMgr.Instance.ShowPauseUI();
                Running = false;
                Time.timeScale = 0f;
            }
        }
        else if (gs == gameState.GameOver)
        {
            if (Input.GetKeyUp(KeyCode.JoystickButton0))
            {
                gs = gameState.Challenge;
                Challenge();
            }
            else if (Input.GetKeyUp(KeyCode.Escape))
            {
                gs = gameState.MainMenu;
                ShowMain();
            }
        }
        else if (gs == gameState.Pause)
        {
            // Resuming always sets gs to Game, even after a challenge pause; gameMode is left
            // unchanged, so challenge rules still apply.
            if (Input.GetKeyDown(KeyCode.JoystickButton2))
            {
                gs = gameState.Game;
                Time.timeScale = 1f;
                ShowGame();
            }
            else if (Input.GetKeyDown(KeyCode.Escape))
            {
                gs = gameState.MainMenu;
                Time.timeScale = 1f;
                ShowMain();
            }
        }
    }

    void FixedUpdate()
    {
    }

    void UpdatePlayerPosition()
    {
        Vector3 velocity = new Vector3(MxLevel.Instance.MoveSpeed, 0.0f, 0.0f) * Time.deltaTime;
        Player.transform.position += velocity;

        // The exit x mirrors the birth x. NextLevel calls Reborn, which moves the player back.
        if (Player.transform.position.x > Background.transform.localScale.x * 0.5f)
        {
            NextLevel();
        }

        if (m_isJumping)
        {
            // The velocity v = JumpSpeed - Gravity * t uses the time before UpdateJump advances
            // it. With JumpSpeed 10 and Gravity 20, v is 10 at takeoff, 0 at 0.5 s and -10 at 1 s,
            // when the jump ends.
            float velocityY = MxLevel.Instance.JumpSpeed - MxLevel.Instance.Gravity * m_jumpingTime;
            float y = velocityY * Time.deltaTime;
            Player.transform.position += new Vector3(0.0f, y, 0.0f);
        }
    }

    void UpdatePlayerRotation()
    {
        if (!m_isJumping)
        {
            return;
        }

        Player.transform.Rotate(Vector3.forward, -m_rotationSpeed * Time.deltaTime);
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    public void NewGame()
    {
        Running = true;
		
        // gameMode is set before Reborn and the load, and DeadTimes last, so the setter resets the
        // level counter and its saved value to 0.
        gameMode = GameMode.Level;
        Reborn();
        ShowGame();
        MxLevelMgr.Instance.LoadFirstLevel();
        DeadTimes = 0;
    }

    /// <summary>
    /// 继续游戏
    /// </summary>
    public void ContinueGame()
    {
        Running = true;
		
        Reborn();
        ShowGame();
        gameMode = GameMode.Level;
        MxLevelMgr.Instance.LoadContinuedLevel();
        DeadTimes = PlayerPrefs.GetInt("DeadTimes", 0);
    }

    /// <summary>
    /// 启动挑战模式
    /// </summary>
    public void Challenge()
    {
        gameMode = GameMode.Challenge;

        Running = true;
		
        Reborn();
        ShowGame();

        MxLevelMgr.Instance.LoadContinuedLevel();
        DeadTimes = PlayerPrefs.GetInt("ChallengeDeadTimes", 0);
        MxUIMgr.Instance.ShowGuide(string.Empty);
        MxUIMgr.Instance.sprTouch.active = false;
    }


    void UpdateJump()
    {
        if (m_isJumping)
        {
            m_jumpingTime += Time.deltaTime;

            // stopJump snaps the player to floor height, so any overshoot from the frame-by-frame
            // steps is removed; x keeps the progress made in the air.
            if (m_jumpingTime > m_jumpTime)
            {
                stopJump();
            }
        }
    }

    public void stopJump()
    {
        m_isJumping = false;
        m_jumpingTime = 0.0f;
        Vector3 playerPosition = Player.transform.position;

        playerPosition.y = m_playerY;

        Player.transform.position = playerPosition;
        Player.transform.rotation = Quaternion.identity;
    }

    public void Jump()
    {
        if (canJump())
        {
            m_lastJumpPosition = Player.transform.position;
            m_recordLastJumpPosition = true;

            m_isJumping = true;
            m_jumpingTime = 0.0f;
			MxSound.Instance.PlayJumpSound();
        }
    }

    public void BeginJump()
    {
        m_startJump = true;
    }

    void EndJump()
    {
        m_startJump = false;
    }

    bool canJump()
    {
        if (!m_startJump)
        {
            return false;
        }

        if (m_isJumping)
        {
            // While airborne, a jump is allowed only within 0.15 units above the birth height.
            return Player.transform.position.y - m_bornPosition.y < 0.15f;
        }

        return true;
    }

    /// <summary>
    /// 铺下一个关卡
    /// </summary>
    public void NextLevel()
    {
        // In Editor mode no new level is loaded, so Reborn restarts the same one.
        m_recordLastJumpPosition = false;
        Reborn();
        if (mode == Mode.Game)
        {
            MxLevelMgr.Instance.LoadNextLevel();
        }
        else if (mode == Mode.Editor)
        {
        }
    }

    /// <summary>
    /// 重置
    /// </summary>
    public void Reborn()
    {
        EndJump();
        stopJump();
        Player.transform.position = m_bornPosition;
    }

    /// <summary>
    /// 玩家死亡的处理
    /// </summary>
    public void OnDeath()
    {
        if (m_recordLastJumpPosition)
        {
            m_recordLastJumpPosition = false;
        }
        // The increment goes through the DeadTimes setter, so a challenge can end before Reborn
        // runs.
        DeadTimes++;
        Reborn();
    }

    public void OnLoadLevel()
    {
        if (MxLevel.Instance != null)
        {
            // The time for vertical velocity to fall from JumpSpeed to -JumpSpeed: 2 * 10 / 20 = 1
            // s, so 360 degrees turn at 360 deg/s. Without a level, the old values stay.
            m_jumpTime = 2.0f * MxLevel.Instance.JumpSpeed / MxLevel.Instance.Gravity;
            m_rotationSpeed = RotationAngle / m_jumpTime;
        }
    }

    public void CompleteGame()
    {
        Time.timeScale = 1f;
        Running = false;
        // The best result is saved before the setter resets the count to 0.
        SaveLevelAchievement(DeadTimes);
        DeadTimes = 0;
        Application.LoadLevel("EndScene");
    }
    private void ChallengeGameOver()
    {
        // The highest challenge level is saved before the switch to GameOver, where button 0
        // restarts and Escape returns to the menu.
        MxLevelMgr.Instance.ChallengeGameOver();
        gs = gameState.GameOver;
        ShowComplete();
    }

    public int GetLevelAchievement()
    {
        return PlayerPrefs.GetInt("levelAchievementKey", -1);
    }

    public int GetChallengeAchievement()
    {
        return PlayerPrefs.GetInt("challengeAchievementKey", -1);
    }

    public void SaveLevelAchievement(int deadCount)
    {
        // -1 means no record, so the first result is always stored; after that only a lower count
        // replaces it: a stored 5 gives way to 3 but not to 7.
        if ((deadCount < GetLevelAchievement()) || GetLevelAchievement() == -1)
        {
            PlayerPrefs.SetInt("levelAchievementKey", deadCount);
        }
    }

    public void SaveChallengeAchievement(int maxLevel)
    {
        // Higher is better here; against the default of -1, any level reached is stored.
        if (maxLevel > GetChallengeAchievement())
        {
            PlayerPrefs.SetInt("challengeAchievementKey", maxLevel);
        }
    }
}

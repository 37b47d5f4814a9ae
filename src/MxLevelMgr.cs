/*
 * Loads 120 level prefabs from Resources once at start and shows one at a time, destroying the
 * previous MxLevel. In level mode an index walks the list in order and is saved after each load;
 * going past the last entry completes the game. In challenge mode prefabs are picked at random
 * from the same list. A persisted count of levels reached is given to MxGameMgr as a best result
 * at game over.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 管理关卡的类
/// </summary>
public class MxLevelMgr : MonoBehaviour
{
    public static MxLevelMgr Instance;
    public MxLevelMgr()
    {
        Instance = this;
    }

    /// <summary>
    /// 已经加载到内存中的关卡
    /// </summary>
    private List<GameObject> m_preloadLevels = new List<GameObject>();

    /// <summary>
    /// 当前关卡的序号
    /// </summary>
    private int m_currentLevel;

    /// <summary>
    /// 已经加载到内存中的挑战模式地图
    /// </summary>
	private List<GameObject> m_preloadChallengeLevels;

    /// <summary>
    /// 最大挑战地图的序号
    /// </summary>
    private int m_maxChallengedLevel = 1;
    /// <summary>
    /// 上一个随机地图的序号
    /// </summary>
    private int m_lastRandomLevel = -1;

    // Use this for initialization
    void Start ()
    {
        preloadlevel();
	}

    // Update is called once per frame
    void Update ()
    {
    }

    /// <summary>
    /// 预先加载所有关卡到内存中
    /// </summary>
    void preloadlevel()
    {
        for (int i = 1; i <= 120; ++i)
        {
            GameObject level = Resources.Load("Level" + i.ToString()) as GameObject;
            m_preloadLevels.Add(level);
        }
		
		// Both fields refer to one list, so the challenge pool is the same 120 prefabs, with index
		// i - 1 holding Level i.
		m_preloadChallengeLevels = m_preloadLevels;
    }

    /// <summary>
    /// 继续游戏
    /// </summary>
    public void LoadContinuedLevel()
    {
        if (MxGameMgr.Instance.gameMode == GameMode.Level)
        {
            m_currentLevel = PlayerPrefs.GetInt("SavedLevelIndex", 0);
            LoadLevel(m_currentLevel);
        }
        else 
        {
            m_maxChallengedLevel = PlayerPrefs.GetInt("SavedChallengeLevelIndex", 1);
            LoadRandomLevel();
        }
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    public void LoadFirstLevel()
    {
        m_currentLevel = 0;
        LoadLevel(m_currentLevel);
    }

    /// <summary>
    /// 铺下一个关卡
    /// </summary>
    public void LoadNextLevel()
    {
        if (MxGameMgr.Instance.gameMode == GameMode.Level)
        {
            m_currentLevel++;
            LoadLevel(m_currentLevel);
        }
        else
        {
            m_maxChallengedLevel++;
            PlayerPrefs.SetInt("SavedChallengeLevelIndex", m_maxChallengedLevel);
            LoadRandomLevel();
        }
    }

    void LoadLevel(int p_levelIndex)
    {
        // Past index 119 the game is finished. m_currentLevel is reset first so the
        // SavedLevelIndex written below is 0 and a later continue starts at the first level.
        if (p_levelIndex >= 120)
        {
            m_currentLevel = 0;
            MxGameMgr.Instance.CompleteGame();
        }
        else
        {
            if (MxLevel.Instance != null)
            {
                UnityEngine.Object.Destroy(MxLevel.Instance.gameObject);
            }

            GameObject newLevel = GameObject.Instantiate(m_preloadLevels[p_levelIndex]) as GameObject;
            newLevel.SetActive(true);

            // The indicator is one-based: index 0 shows 1/120.
            MxUIMgr.Instance.levelIndicator.text = (p_levelIndex + 1).ToString() + "/" + 120;

            if (p_levelIndex <= 2)
            {
                MxUIMgr.Instance.ShowGuide("press A to jump");
            }
            else
            {
                MxUIMgr.Instance.sprTouch.active = false;
                MxUIMgr.Instance.ShowGuide(string.Empty);
            }
        }
        PlayerPrefs.SetInt("SavedLevelIndex", m_currentLevel);
    }

    /// <summary>
    /// 载入随机地图
    /// </summary>
    public void LoadRandomLevel()
    {
        if (MxLevel.Instance != null)
        {
            UnityEngine.Object.Destroy(MxLevel.Instance.gameObject);
        }

        // The int overload of Range excludes its upper bound, so any list index can come up.
        // Rerolling until the pick differs from the last needs at least two prefabs.
        // m_lastRandomLevel starts at -1, so the first draw is always kept.
        int randomValue = UnityEngine.Random.Range(0, m_preloadChallengeLevels.Count);

        while (randomValue == m_lastRandomLevel)//没有重复的地图
        {
            randomValue = UnityEngine.Random.Range(0, m_preloadChallengeLevels.Count);
        }
        m_lastRandomLevel = randomValue;

        GameObject newLevel = GameObject.Instantiate(m_preloadChallengeLevels[randomValue]) as GameObject;
        newLevel.SetActive(true);

        MxUIMgr.Instance.levelIndicator.text = m_maxChallengedLevel.ToString();
    }

	/// <summary>
    /// 挑战模式结束
    /// </summary>
    public void ChallengeGameOver()
    {
        // The reached count is saved as the best result, then reset to 1 and persisted, so the
        // next challenge starts at level 1.
        MxGameMgr.Instance.SaveChallengeAchievement(m_maxChallengedLevel);
        m_maxChallengedLevel = 1;
        PlayerPrefs.SetInt("SavedChallengeLevelIndex", m_maxChallengedLevel);
    }
}

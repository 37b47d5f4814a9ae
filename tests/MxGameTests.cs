/*
 * Drives the game end to end through MxHost: each test builds the scenes, feeds steps of keys and
 * frames, then checks the status line, the player's transform and PlayerPrefs. Input, Time,
 * PlayerPrefs, Application and the singletons are static and shared. Every test therefore starts
 * from the reset in the constructor, and the tests run one at a time.
 */
using UnityEngine;
using Xunit;

// The engine's state is static, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game's tests, each through the scene and the frame step that the start builds.
/// </summary>
public class MxGameTests
{
    public MxGameTests()
    {
        // Swaps in an empty dictionary, so the Values getter never reads PlayerPrefs.txt and no
        // progress saved by an earlier run reaches a test.
        PlayerPrefs.DeleteAll();
        // The pause and challenge tests change the scale. A scale left at 0 would freeze the next
        // test.
        Time.timeScale = 1.0f;
    }

    private static MxHost Play(params string[] steps)
    {
        // A fresh host per test, in game mode rather than editor mode.
        MxHost host = new MxHost(false);
        foreach (string step in steps)
        {
            host.Step(step);
        }
        return host;
    }

    private static float X(MxHost host)
    {
        return host.Player.transform.position.x;
    }

    [Fact]
    public void LoadingSceneAsksForTheGameScene()
    {
        // Cleared first, so a value left by an earlier test cannot satisfy the check.
        Application.requestedLevel = null;
        Play();
        Assert.Equal("2", Application.requestedLevel);
    }

    [Fact]
    public void GameStartShowsTheMenuAndFitsTheViewToTheBackground()
    {
        MxHost host = Play();
        Assert.Contains("panel MainUI", host.Status());
        Assert.True(PlayerPrefs.GetInt("CanDeathTimes", 0) >= 1);
        Assert.Equal(new Vector3(-10.0f, -4.5f, 0.0f), host.Player.transform.position);
        // The 20-wide background seen through the camera's 1920/1080 aspect gives a half-width of
        // 10, and 10 / 1.778 = 5.625. The start object's scale of 20 by 11.25 is that width and
        // twice this size.
        Assert.Equal(5.625f, host.GameMgr.MainCamera.orthographicSize, 3);
        Assert.Equal(20.0f, host.GameMgr.start.transform.localScale.x, 3);
        Assert.Equal(11.25f, host.GameMgr.start.transform.localScale.y, 3);
    }

    [Fact]
    public void NewGameStartsAtTheFirstLevelWithTheGuide()
    {
        MxHost host = Play("JoystickButton0");
        Assert.Contains("panel GameUI level 1/120 deaths 0 guide \"press A to jump\" touch on", host.Status());
    }

    [Fact]
    public void PlayerRunsAndJumpsBackToTheGround()
    {
        // A at the menu also starts a jump; 72 frames let it land and make 1.2 s of running.
        MxHost host = Play("JoystickButton0", "x71");
        // 72 frames of 1/60 s are 1.2 s, so at the default MoveSpeed of 5 the player stands at -10
        // + 6 = -4.
        Assert.Equal(-10.0f + 1.2f * MxLevel.Instance.MoveSpeed, X(host), 3);
        host.Step("Space x30");
        Assert.True(host.Player.transform.position.y > -4.0f);
        Assert.True(host.Player.transform.rotation.eulerAngles.z < -90.0f);
        host.Step("x40");
        Assert.Equal(-4.5f, host.Player.transform.position.y);
        Assert.Equal(0.0f, host.Player.transform.rotation.eulerAngles.z);
    }

    [Fact]
    public void CrossingTheRightEdgeLoadsTheNextLevel()
    {
        // The A step plus 245 frames make 4.1 s, which is 20.5 units at speed 5. That passes the
        // right edge of a background spanning -10 to 10.
        MxHost host = Play("JoystickButton0", "x245");
        Assert.Contains("level 2/120", host.Status());
        Assert.Equal(1, PlayerPrefs.GetInt("SavedLevelIndex", 0));
        Assert.True(X(host) < -9.5f);
    }

    [Fact]
    public void ContinueResumesAtTheSavedLevelWithTheSavedDeaths()
    {
        PlayerPrefs.SetInt("SavedLevelIndex", 4);
        PlayerPrefs.SetInt("DeadTimes", 3);
        MxHost host = Play("JoystickButton2");
        Assert.Contains("level 5/120 deaths 3 guide \"\" touch off", host.Status());
    }

    [Fact]
    public void HitCountsADeathAndSendsThePlayerBack()
    {
        // The hit is sent to the player's components in the first frame of its step.
        MxHost host = Play("JoystickButton0", "x100", "hit");
        Assert.Contains("deaths 1", host.Status());
        Assert.True(X(host) < -9.5f);
    }

    [Fact]
    public void ChallengeEndsAtTheAllowedDeathAndNeverRepeatsAMap()
    {
        MxHost host = Play("JoystickButton1");
        Assert.Contains("gs Challenge gameMode Challenge panel GameUI level 1 deaths 0", host.Status());
        host.Step("x245");
        host.Step("hit");
        Assert.Contains("panel CompleteUI level 2", host.Status());
        Assert.Equal(2, host.GameMgr.GetChallengeAchievement());

        host.Step("JoystickButton0");
        host.Step("");
        Assert.Contains("panel GameUI level 1 deaths 0", host.Status());
        host.Step("hit");
        host.Step("Escape");
        host.Step("");
        Assert.Contains("gs MainMenu", host.Status());

        // At this time scale each frame crosses a map, so each frame loads a new random one.
        host.Step("JoystickButton1");
        // deltaTime becomes 300 / 60 = 5 s, or 25 units a frame at speed 5. That is more than the
        // 20-unit width of a map.
        Time.timeScale = 300.0f;
        for (int reached = 2; reached <= 1000; ++reached)
        {
            string map = MxLevel.Instance.gameObject.name;
            host.Step("");
            Assert.Contains("level " + reached + " deaths", host.Status());
            // The level prefab's name tells the maps apart, so a repeat of the same map in
            // consecutive frames fails here.
            Assert.NotEqual(map, MxLevel.Instance.gameObject.name);
        }
    }

    [Fact]
    public void FinishingTheLastLevelStoresTheDeathsAsTheRecord()
    {
        PlayerPrefs.SetInt("SavedLevelIndex", 119);
        PlayerPrefs.SetInt("DeadTimes", 3);
        MxHost host = Play("JoystickButton2", "x245");
        Assert.Equal("EndScene", Application.requestedLevel);
        Assert.Equal(3, host.GameMgr.GetLevelAchievement());
        Assert.Contains("deaths 0", host.Status());
        Assert.Equal(0, PlayerPrefs.GetInt("DeadTimes", -1));
    }

    [Fact]
    public void PauseFreezesTheGameUntilResumedOrLeft()
    {
        MxHost host = Play("JoystickButton0", "x80", "Menu", "x30");
        Assert.Contains("gs Pause", host.Status());
        Assert.Contains("panel PauseUI", host.Status());
        Assert.Equal(0.0f, Time.timeScale);
        float x = X(host);
        host.Step("JoystickButton2 x12");
        Assert.Contains("panel GameUI", host.Status());
        // The 12 frames are 0.2 s, and 0.2 × 5 = 1.0 unit of running once the game resumes.
        Assert.Equal(x + 1.0f, X(host), 3);
        host.Step("Menu");
        host.Step("Escape");
        Assert.Contains("gs MainMenu gameMode Level panel MainUI", host.Status());
        Assert.Equal(1.0f, Time.timeScale);
    }

    [Fact]
    public void EditorModePlaysTheSceneLevelWithoutLoadingAnother()
    {
        MxHost host = new MxHost(true);
        MxLevel level = MxLevel.Instance;
        host.Step("Space x30");
        Assert.Contains("panel none", host.Status());
        Assert.True(host.Player.transform.position.y > -4.0f);
        host.Step("x215");
        Assert.True(X(host) < -9.5f);
        // The scene's own level stays current, so no level prefab was activated after crossing the
        // edge.
        Assert.Same(level, MxLevel.Instance);
        Assert.Null(host.UIMgr.levelIndicator.text);
    }

    [Fact]
    public void RecordsKeepTheFewestDeathsAndTheMostMaps()
    {
        MxGameMgr game = Play().GameMgr;
        // -1 is the value returned before any level record exists. After that, the lowest death
        // count is kept.
        Assert.Equal(-1, game.GetLevelAchievement());
        game.SaveLevelAchievement(3);
        game.SaveLevelAchievement(5);
        Assert.Equal(3, game.GetLevelAchievement());
        game.SaveLevelAchievement(1);
        Assert.Equal(1, game.GetLevelAchievement());

        // The challenge record keeps the highest count instead: 4 stays over 2, and 6 replaces it.
        game.SaveChallengeAchievement(4);
        game.SaveChallengeAchievement(2);
        Assert.Equal(4, game.GetChallengeAchievement());
        game.SaveChallengeAchievement(6);
        Assert.Equal(6, game.GetChallengeAchievement());
    }
}

// The start: does the Unity host's part (hands over the level assets, loads the scenes, feeds keys,
// ticks frames) and runs the game's real classes. Scenes are not written: this builds them.
using System;
using System.Collections.Generic;
using UnityEngine;

public class MxHost
{
    public GameObject Manager;
    public GameObject Player;
    public MxGameMgr GameMgr;
    public MxUIMgr UIMgr;
    public int Frame;

    private Collider2D m_obstacle;

    /// <summary>
    /// Hands over blank placeholder levels, runs the loading scene, then loads the game scene that it
    /// asks for. In editor mode Level1 is placed in the scene, as a designer does to try it.
    /// </summary>
    public MxHost(bool editor)
    {
        for (int i = 1; i <= 120; ++i)
        {
            GameObject level = Make("Level" + i, false);
            level.AddComponent<MxLevel>();
            Resources.assets[level.name] = level;
        }
        Input.SetKeys(new KeyCode[0]);
        Make("Loading", true).AddComponent<MxLoading>().gameObject.SendMessage("Start");

        Camera camera = Make("Main Camera", true).AddComponent<Camera>();
        GameObject background = Make("Background", true);
        background.transform.localScale = new Vector3(20.0f, 10.0f, 1.0f);
        Player = Make("Player", true);
        Player.AddComponent<MxPlayer>();
        m_obstacle = Make("Obstacle", true).AddComponent<Collider2D>();

        Manager = Make("Manager", true);
        GameMgr = Manager.AddComponent<MxGameMgr>();
        GameMgr.mode = editor ? Mode.Editor : Mode.Game;
        GameMgr.Background = background;
        GameMgr.Player = Player;
        GameMgr.start = Make("start", true);
        GameMgr.end = Make("end", true);
        GameMgr.MainCamera = camera;
        Manager.AddComponent<MxLevelMgr>();
        UIMgr = Manager.AddComponent<MxUIMgr>();
        UIMgr.MainUI = Make("MainUI", false);
        UIMgr.GameUI = Make("GameUI", false);
        UIMgr.PauseUI = Make("PauseUI", false);
        UIMgr.CompleteUI = Make("CompleteUI", false);
        UIMgr.DeadTimes = Make("DeadTimes", true).AddComponent<TextMesh>();
        UIMgr.levelIndicator = Make("levelIndicator", true).AddComponent<TextMesh>();
        UIMgr.guide = Make("guide", true).AddComponent<TextMesh>();
        UIMgr.sprTouch = Make("sprTouch", false);
        AudioSource jumpSound = Manager.AddComponent<AudioSource>();
        jumpSound.clip = new AudioClip();
        jumpSound.clip.name = "jump";
        Manager.AddComponent<MxSound>().JumpSound = jumpSound;

        if (editor)
        {
            ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("Level1"))).SetActive(true);
        }
        Manager.SendMessage("Start");
    }

    private static GameObject Make(string name, bool active)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.SetActive(active);
        return gameObject;
    }

    /// <summary>
    /// One step of input: the KeyCode names held through it, "hit" for a touch with an obstacle in
    /// its first frame, and "xN" for its length in frames (1 when left out), at 60 frames a second.
    /// </summary>
    public void Step(string line)
    {
        List<KeyCode> keys = new List<KeyCode>();
        bool hit = false;
        int frames = 1;
        foreach (string word in line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
        {
            if (word == "hit")
            {
                hit = true;
            }
            else if (word.StartsWith("x"))
            {
                frames = int.Parse(word.Substring(1));
            }
            else
            {
                keys.Add((KeyCode)Enum.Parse(typeof(KeyCode), word));
            }
        }
        for (int i = 0; i < frames; ++i)
        {
            Input.SetKeys(keys);
            if (hit && i == 0)
            {
                Player.SendMessage("OnTriggerEnter2D", m_obstacle);
            }
            Manager.SendMessage("Update");
            Frame++;
        }
    }

    public string Status()
    {
        string panel = "none";
        foreach (GameObject ui in new[] { UIMgr.MainUI, UIMgr.GameUI, UIMgr.PauseUI, UIMgr.CompleteUI })
        {
            if (ui.active)
            {
                panel = ui.name;
            }
        }
        Transform player = Player.transform;
        return string.Format("frame {0} gs {1} gameMode {2} panel {3} level {4} deaths {5} guide \"{6}\" touch {7} x {8:0.00} y {9:0.00} rot {10:0.0} scene {11}",
            Frame, GameMgr.gs, GameMgr.gameMode, panel, UIMgr.levelIndicator.text, UIMgr.DeadTimes.text, UIMgr.guide.text,
            UIMgr.sprTouch.active ? "on" : "off", player.position.x, player.position.y, player.rotation.eulerAngles.z, Application.requestedLevel);
    }

    /// <summary>
    /// Reads a step a line, prints a status line after each, and saves PlayerPrefs at the end, as
    /// Unity does when the program quits.
    /// </summary>
    static void Main(string[] args)
    {
        MxHost host = new MxHost(args.Length > 0 && args[0] == "editor");
        Console.WriteLine(host.Status());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            host.Step(line);
            Console.WriteLine(host.Status());
        }
        PlayerPrefs.Save();
    }
}

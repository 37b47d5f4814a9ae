using UnityEngine;

/// <summary>
/// 管理界面的类
/// </summary>
public class MxUIMgr : MonoBehaviour
{
    /// <summary>
    /// 单例
    /// </summary>
    public static MxUIMgr Instance;

    /// <summary>
    /// Sets the singleton at construction so MxGameMgr and MxLevelMgr can reach it before Start.
    /// </summary>
    public MxUIMgr()
    {
        Instance = this;
    }

    /// <summary>
    /// 主菜单界面
    /// </summary>
    public GameObject MainUI;
    /// <summary>
    /// 游戏界面
    /// </summary>
    public GameObject GameUI;
    /// <summary>
    /// 暂停界面
    /// </summary>
    public GameObject PauseUI;
    /// <summary>
    /// 完成或游戏结束界面
    /// </summary>
    public GameObject CompleteUI;

    /// <summary>
    /// 死亡次数
    /// </summary>
    public TextMesh DeadTimes;
    /// <summary>
    /// 关卡序号
    /// </summary>
    public TextMesh levelIndicator;
    /// <summary>
    /// 引导文字
    /// </summary>
    public TextMesh guide;
    /// <summary>
    /// 触摸提示
    /// </summary>
    public GameObject sprTouch;

    public void ShowMainUI()
    {
        ShowUI(MainUI);
    }

    public void ShowGameUI()
    {
        ShowUI(GameUI);
    }

    public void ShowPauseUI()
    {
        ShowUI(PauseUI);
    }

    public void ShowCompleteUI()
    {
        ShowUI(CompleteUI);
    }

    /// <summary>
    /// Shows the given panel and hides the others.
    /// </summary>
    void ShowUI(GameObject ui)
    {
        MainUI.SetActive(ui == MainUI);
        GameUI.SetActive(ui == GameUI);
        PauseUI.SetActive(ui == PauseUI);
        CompleteUI.SetActive(ui == CompleteUI);
    }

    /// <summary>
    /// 显示引导文字. The touch hint shows exactly when there is guide text.
    /// </summary>
    public void ShowGuide(string text)
    {
        guide.text = text;
        sprTouch.active = !string.IsNullOrEmpty(text);
    }
}

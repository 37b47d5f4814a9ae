using UnityEngine;

/// <summary>
/// 关卡的类, on each level prefab (Resources Level1 to Level120)
/// </summary>
public class MxLevel : MonoBehaviour
{
    /// <summary>
    /// 当前关卡
    /// </summary>
    public static MxLevel Instance;

    /// <summary>
    /// 水平移动速度
    /// </summary>
    public float MoveSpeed = 5.0f;
    /// <summary>
    /// 起跳速度
    /// </summary>
    public float JumpSpeed = 10.0f;
    /// <summary>
    /// 重力
    /// </summary>
    public float Gravity = 20.0f;

    /// <summary>
    /// Runs when the level object becomes active, not at construction, so the preloaded prefabs
    /// never become the current level.
    /// </summary>
    void Awake()
    {
        Instance = this;
        MxGameMgr.Instance.OnLoadLevel();
    }
}

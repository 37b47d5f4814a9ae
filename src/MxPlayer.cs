using UnityEngine;

/// <summary>
/// 玩家的类
/// </summary>
public class MxPlayer : MonoBehaviour
{
    /// <summary>
    /// 碰到障碍物时死亡
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        MxGameMgr.Instance.OnDeath();
    }
}

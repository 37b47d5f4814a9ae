using UnityEngine;

/// <summary>
/// 管理声音的类
/// </summary>
public class MxSound : MonoBehaviour
{
    /// <summary>
    /// 单例
    /// </summary>
    public static MxSound Instance;

    public MxSound()
    {
        Instance = this;
    }

    /// <summary>
    /// 跳跃音效, an AudioSource holding the jump clip
    /// </summary>
    public AudioSource JumpSound;

    public void PlayJumpSound()
    {
        JumpSound.Play();
    }
}

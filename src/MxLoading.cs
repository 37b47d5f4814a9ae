using UnityEngine;


public class MxLoading : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        // Loads the scene at build index 2 in the background as soon as this scene starts.
        Application.LoadLevelAsync(2);//异步加载场景
    }
}

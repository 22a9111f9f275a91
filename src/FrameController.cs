using UnityEngine;

public class FrameController : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // This is an application-wide setting, so it stays in force after this scene.
        Application.targetFrameRate = 60;
    }
}

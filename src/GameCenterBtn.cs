/*
 * Sets its own game object active when the component starts.
 */
using UnityEngine;

public class GameCenterBtn:MonoBehaviour
{
    void Start()
    {
        gameObject.SetActive(true);
    }
}

/*
 * Data for a flow zone that `Colorball` reads on entry.
 */
using UnityEngine;

public class FlowCenter : MonoBehaviour 
{
    /// <summary>
    /// Normalised by the reader and scaled by launch speed; `time` is the steering duration in
    /// seconds.
    /// </summary>
    public Vector2 direction;
    public float time; 

}

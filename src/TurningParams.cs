/// <summary>
/// Which way the fish turns on a track and the angle of its contact point from the track's centre.
/// </summary>
public class TurningParams
{
    public bool isRightTurning;
    public float angle;
}

/*
 * Passive variant of the colored fish, with no tap input, stage manager, goal or camera. It tracks
 * a color and step, recolors the skeleton, and on landing in a track only parents to it and turns
 * the head, without snapping the position. Radius scaling uses the distance and radius recorded in
 * `Start`.
 */
using UnityEngine;


public class ColorballWithoutTouch : MonoBehaviour 
{
    private const int COLOR_STEP_NUM = 4;

    public float splashSpeed;
    public string initialColor;
    public int initialStep;

    private string currentColor;
    private int currentStep;
    /// <summary>
    /// Starts true, and `OnTriggerEnter2D` reacts to tracks only while it is false.
    /// </summary>
    private bool inTrack = true;

    private float initialDisFromCenter;
    private float initialTrackRadius;

    #region main methods

    void Start () 
    {
        currentStep = initialStep;
        currentColor = initialColor;

        setColor ();            

        // The starting track's radius and the fish's distance from its center become the baseline
        // for `GetCorrectDisFromCenter`.
        initialDisFromCenter = ((Vector2)transform.localPosition).magnitude;
        initialTrackRadius = transform.parent.GetComponent<CircleCollider2D> ().radius;


    }

    void OnTriggerEnter2D(Collider2D objectCollider)
    {
        if (objectCollider.gameObject.CompareTag("track") && !inTrack)
        {
            EnterTrack(objectCollider.gameObject);
        }
    }

    #endregion

    #region methods about escape and enter track

    private void EnterTrack(GameObject targetTrack)
    {
        setTargetToParent(targetTrack);

        TrackCenter tc = targetTrack.GetComponent<TrackCenter> ();

        BoxCollider2D center = GetComponent<BoxCollider2D> ();
        Vector2 circlePos = new Vector2 (targetTrack.transform.position.x, targetTrack.transform.position.y);
        Vector2 contactPos = transform.TransformPoint (center.center);
        TurningParams tp = ComputeTurning (circlePos, contactPos, tc.isClockWise);
        // The parent track's rotation converts the world contact angle into the head's local
        // angle. A left turn adds 180.
        float angle = transform.parent.transform.eulerAngles.z;

        GoldFishMotion fishMotion = GetComponent<GoldFishMotion> ();
        fishMotion.SetBlendLimit = 1.5f;
        if (tp.isRightTurning)
        {
            fishMotion.UpdateSkeletonMotion("ToRightMotion");
            fishMotion.UpdateHeadDirection (tp.angle - angle, 0.4f);
        }
        else 
        {
            fishMotion.UpdateSkeletonMotion("ToLeftMotion");
            fishMotion.UpdateHeadDirection (tp.angle - angle + 180, 0.4f);
        }
    }

    #endregion

    #region collisions

    //点に触れたときに呼ばれる色を変更する処理
    void changeColorStep(int type)
    {
        // A type is added to the step, and the result is clamped to 0..COLOR_STEP_NUM. Example:
        // step 4 plus 1 stays 4.
        currentStep += type;

        if (currentStep < 0) {
            currentStep = 0;
        }

        if (currentStep >= COLOR_STEP_NUM) {
            currentStep = COLOR_STEP_NUM;
        }

        setColor();
    }

    //currentColorとcurrentStepの色をマテリアルに反映する
    void setColor()
    {
        GetComponent<GoldFishMotion>().UpdateColors (currentColor, currentStep);
    }

    #endregion

    #region getter and other methods

    public string getColor()
    {
        return currentColor;
    }

    public int getStep()
    {
        return currentStep;
    }

    void destroy()
    {
        Destroy(gameObject);
    }

    public TurningParams ComputeTurning(Vector2 circlePos, Vector2 contactPos, bool isClockwise)
    {
        Vector2 d = contactPos - circlePos;
        float contactAngle = GetAngle (d);
        TurningParams result = new TurningParams ();

        if (isClockwise)
            result.isRightTurning = false;
        else
            result.isRightTurning = true;

        result.angle = contactAngle;

        return result;
    }

    private float GetAngle(Vector2 v)
    {
        float angle = Mathf.Atan2 (v.y, v.x) * 180.0f / Mathf.PI;
        // Negative `Atan2` results are moved into 0..360.
        if (angle < 0)
            angle += 360;

        return angle;
    }

    /**
     * correct the distance between fish and center
     * so that the fish won't get out of the trackes when different track has different radius.
     **/  
    public float GetCorrectDisFromCenter(float trackRadius)
    {
        // Example: start distance 2 on radius 4 gives 3 on radius 6.
        return trackRadius * initialDisFromCenter / initialTrackRadius;
    }

    private void setTargetToParent(GameObject targetTrack)
    {
        gameObject.transform.parent = targetTrack.transform;
        // Kinematic with zero velocity, so the fish rides the track instead of moving under
        // physics.
        rigidbody2D.isKinematic = true;
        rigidbody2D.velocity = Vector2.zero;
        inTrack = true;
    }

    private Vector2 getCorrectPosInTrack(GameObject targetTrack )
    {
        float trackRadius = targetTrack.GetComponent<CircleCollider2D>().radius;
        float correctDisFromCenter = GetCorrectDisFromCenter (trackRadius);
        float currentDisFromCenter = ((Vector2)transform.localPosition).magnitude;
        // Keeps the local direction and rescales its length to the corrected radius.
        Vector2 correctPos = (Vector2)transform.localPosition * correctDisFromCenter / currentDisFromCenter ;

        return correctPos;
    }

    #endregion

}

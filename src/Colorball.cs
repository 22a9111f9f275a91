/*
 * Drives the player's fish. It rests on a circular track until a tap launches it along its heading
 * as a physics body, then re-parents it to whichever track, swirl or goal its trigger meets. While
 * it is flying, color changers raise, lower or set its color step, and the fish and goal are
 * recolored to match. Flow zones steer its velocity through an iTween. Leaving the screen, or
 * slowing down outside a flow, destroys it and restarts the stage. `inTrack`, `inFlow`,
 * `isTouchable` and `ableToChangeColor` are shared between the physics callbacks and `Update`, and
 * they decide which input and collisions take effect.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Colorball : MonoBehaviour
{
    /// <summary>
    /// Highest color step; `changeColorStep` clamps the step into 0..COLOR_STEP_NUM.
    /// </summary>
    private const int COLOR_STEP_NUM = 4;

    public float splashSpeed;
    public string initialColor;
    public int initialStep;
    [SerializeField]
    private float wallTurningTime = 0.8f;
    public AudioSource touchSE;
    public AudioSource wallSE;

    private string currentColor;
    private int currentStep;
    /// <summary>
    /// True while parented to a track: taps launch the fish. False while flying: off-screen and
    /// low-speed checks run.
    /// </summary>
    private bool inTrack = true;
    /// <summary>
    /// Set while a flow tween is steering the velocity; it suppresses the low-speed restart and
    /// stops a second flow from starting.
    /// </summary>
    private bool inFlow = false;
    private bool isTouchable = true;


    private Camera mainCamera;
    private SmoothCamera2D cameraMovement;
    /// <summary>
    /// Distance and radius recorded in `Start` from the starting track; `GetCorrectDisFromCenter`
    /// scales by their ratio on every other track.
    /// </summary>
    private float initialDisFromCenter;
    private float initialTrackRadius;
    private Vector2 initialPos;

    private GameObject currentStage;
    private StageManager stageManager;
    /// <summary>
    /// True when the stage is wider than one screen; only then does the camera follow the fish or
    /// jump to tracks.
    /// </summary>
    private bool isBigScreen = false;

    /// <summary>
    /// Enabled by `EscapeFromCenter` and disabled on entering a track or goal, so ordinary color
    /// changers act only while the fish is flying.
    /// </summary>
    private bool ableToChangeColor;
    private Goal goal;

    private GoldFishMotion fishMotion;
    private StageSettings setting;

    [SerializeField]
    private bool hasUIPartsStayInScreen;

    #region main methods

    void Start () 
    {
        // These lookups must precede `setColor`, which uses both `fishMotion` and `goal`.
        stageManager = FindObjectOfType<StageManager> ();
        fishMotion = GetComponent<GoldFishMotion> ();
        goal = FindObjectOfType<Goal> ();

        currentStep = initialStep;
        currentColor = initialColor;

        setColor ();
        fishMotion.SwitchAnimationBaseState (1);

        mainCamera = Camera.main;
        currentStage = stageManager.GetActiveStage ();

        if (currentStage != null) 
        {
            setting = currentStage.GetComponent<StageSettings>();
            if (setting != null) 
            {
                float multiple = setting.GetWidthMultiple(); 
                // A width multiple above 1 means a scrolling stage: the camera gets the fish as
                // its follow target, shows the map, and the tutorial panel opens until
                // `EnableTouchAfterShowingMap` closes it.
                if (multiple > 1.0f) {
                    isBigScreen = true;
                    cameraMovement = mainCamera.GetComponent<SmoothCamera2D> ();
                    cameraMovement.SetFollowTarget (transform);
                    cameraMovement.ShowMap ();
					setting.ToggleTutorialPanel(true);
                }
            }
        }

        // The starting offset and the parent's collider radius are the reference for all later
        // radius corrections, so the fish must start parented to a track with a
        // `CircleCollider2D`.
        initialPos = transform.localPosition;
        initialDisFromCenter = initialPos.magnitude;
        initialTrackRadius = transform.parent.GetComponent<CircleCollider2D> ().radius;

        stageManager.ResetColorSamples(currentColor, currentStep, goal.color, goal.step);
    }

    void Update () 
    {
        if(!inTrack)
        {
            // Screen coordinates tell whether the fish has left the visible area on any side.
            Vector3 PosByCamera = mainCamera.WorldToScreenPoint(transform.position);
            if(PosByCamera.x < 0 || PosByCamera.x > Screen.width || PosByCamera.y < 0 || PosByCamera.y > Screen.height)
            {
                Destroy(this.gameObject);
                stageManager.Restart();
            }
            if(!inFlow)
            {
                // Outside a flow, the fish counts as stopped once its speed falls below a quarter
                // of the launch speed; for example, with splashSpeed 8 the threshold is 2.
                if(rigidbody2D.velocity.magnitude < splashSpeed*0.25f)
                {
                    Destroy(this.gameObject);
                    stageManager.Restart();
                }
            }
        }
        else
        {
            if ( isTouchable && Input.GetMouseButtonDown(0)) 
            {
                // The launch is skipped when the tap lands on a UI element, unless the stage keeps
                // UI parts on screen.
                if (EventSystem.current.IsPointerOverGameObject (0) && !hasUIPartsStayInScreen) 
                {
                    return;
                }

                // Any head-turn or track-snap tween still running would keep moving the fish after
                // launch, so both are stopped first.
                iTween.StopByName ("headRotate");
                iTween.StopByName ("fishPosMove");
                EscapeFromCenter ();

                Vector3 worldPoint = mainCamera.ScreenToWorldPoint (Input.mousePosition);
                RippleAnimation ra = FindObjectOfType<RippleAnimation> ();
                if (ra != null) 
                {
                    // The ripple moves to the tap's world position but keeps its own z for draw
                    // order.
                    ra.transform.position = new Vector3(worldPoint.x, worldPoint.y, ra.transform.position.z);
                    ra.DoRippleAnimation ();
                }
            }

            // While touch is disabled, a tap during the map overview ends the overview early.
            if (!isTouchable && Input.GetMouseButtonDown(0) && cameraMovement != null && cameraMovement.IsShowingMap ()) 
            {
                cameraMovement.InterruptMapShowing ();
            }
        }
    }
        
    void OnTriggerEnter2D(Collider2D objectCollider)
    {
        // Tracks are ignored while the fish is already in one, so only a flying fish can land.
        if (objectCollider.gameObject.CompareTag("track") && !inTrack)
        {
            EnterTrack(objectCollider.gameObject);
        }
        else if (objectCollider.gameObject.CompareTag("colorChanger"))
        {
            PassColorChanger(objectCollider);
        }
        else if (objectCollider.gameObject.CompareTag("colorChangerSuper"))
        {
            PassColorChangerSuper(objectCollider);
        }
        else if (objectCollider.gameObject.CompareTag("flow"))
        {
            // Re-entering a flow collider while a flow tween runs is ignored, so the tweens do not
            // overlap.
            if (inFlow)
                return;
            inFlow = true;

            FlowCenter fc = objectCollider.gameObject.GetComponent<FlowCenter>();
            float flowAngle = objectCollider.transform.eulerAngles.z;
            getIntoFlow(fc.direction.normalized, fc.time, flowAngle);

        }
    }

    void OnCollisionEnter2D(Collision2D c)
    {
        // Every solid collision, including a color-changer-super that was made solid, plays the
        // wall sound and turns the head.
        wallSE.Play ();
        HitWall ();
    }

    void OnCollisionExit2D(Collision2D c)
    {
        // `PassColorChangerSuper` makes this collider solid to bounce a fish whose step is not 0.
        // Once the fish leaves it, it turns back into a trigger so a later pass at step 0 still
        // works.
        if (c.transform.gameObject.CompareTag ("colorChangerSuper")) {
            HitWall ();
            c.collider.isTrigger = true;
        }
    }

    #endregion

    #region flow

    void getIntoFlow(Vector2 direction, float time, float flowAngle)
    {
        // The skeleton turns toward the flow's z angle from the current travel direction, and the
        // head rotates over the same time as the velocity tween.
        float currentAngle = GetAngle (rigidbody2D.velocity);
        bool isRight = ShouldTurnRight (currentAngle, flowAngle);

        if (isRight)
            fishMotion.UpdateSkeletonMotion ("ToRightMotion");
        else
            fishMotion.UpdateSkeletonMotion ("ToLeftMotion");

        fishMotion.UpdateHeadDirection(flowAngle, time);

        // The velocity is blended linearly from its current value to the flow direction at launch
        // speed. `InFlowUpdate` applies each step, and `getOutOfFlow` runs when the tween ends.
        iTween.ValueTo(gameObject,iTween.Hash("name","speedChangeByFlow","from",rigidbody2D.velocity,
            "to", direction*splashSpeed,"time",time,"onupdate","InFlowUpdate","oncomplete","getOutOfFlow",
                      "easetype",iTween.EaseType.linear));
    }

    void getOutOfFlow()
    {
        // Clearing the flag re-enables the low-speed restart check in `Update`.
        inFlow = false;

    }

    void InFlowUpdate(Vector2 v)
    {
        rigidbody2D.velocity = v;
    }

    #endregion

    #region methods about escape and enter track

    public void EscapeFromCenter()
    {
        // Color changes and camera follow turn on, and ads turn off, for the duration of the
        // flight.
        SetAbleToChangeColor (true);
        SetCameraFollowing (true);
        stageManager.SetAdAble (false);
        touchSE.Play ();

        // The fish detaches from the track so the track's rotation no longer carries it. The
        // fallback climbs four levels up the hierarchy.
        if (currentStage != null)
            transform.parent = currentStage.transform;
        else
            transform.parent = transform.parent.parent.parent.parent;

        rigidbody2D.isKinematic = false;

        // The launch direction is the fish's z rotation plus 90 degrees, because the sprite's head
        // points 90 degrees from its local x axis. Angles of 360 or more wrap back to 0..360.
        float angle = transform.eulerAngles.z + 90.0f;
        if (angle >= 360.0f)
            angle -= 360.0f;
        // (1, tan a) points along angle a only for a between -90 and 90. At 90 and 270 tan has no
        // usable value, so those cases are set directly. Between 90 and 270 the vector is flipped.
        // Example: z = 135 gives a = 225 and tan = 1, so (1, 1) normalised and flipped points at
        // 225 degrees.
        float vy = Mathf.Tan (Mathf.Deg2Rad * angle);
        rigidbody2D.velocity = new Vector2 (1.0f, vy).normalized * splashSpeed;

        if (angle == 90.0f)
            rigidbody2D.velocity = new Vector2 (0, 1.0f) * splashSpeed;
        else if (angle == 270.0f)
            rigidbody2D.velocity = new Vector2 (0, -1.0f) * splashSpeed;

        else if (angle > 90.0f && angle < 270.0f)
            rigidbody2D.velocity *= -1;

        inTrack = false;
        // A blend limit of 1.0 here and 1.5 on landing is passed to the skeleton motion.
        fishMotion.SetBlendLimit = 1.0f;
        fishMotion.UpdateSkeletonMotion ("ToJiggle");
    }

    private void EnterTrack(GameObject targetTrack)
    {
        // Landing reverses the flight setup: no color changes, no camera follow, and ads are
        // allowed again.
        SetAbleToChangeColor (false);
        SetCameraFollowing (false);
        stageManager.SetAdAble (true);
        setTargetToParent (targetTrack);

        TrackCenter tc = targetTrack.GetComponent<TrackCenter> ();

        // Tracks marked to disappear start vanishing as soon as the fish lands on them.
        if (tc.WillDisappear ()) 
        {
            tc.StartDisappearing ();
        }

        BoxCollider2D center = GetComponent<BoxCollider2D> ();
        Vector2 circlePos = new Vector2 (targetTrack.transform.position.x, targetTrack.transform.position.y);
        // The contact point is the world position of the fish's box-collider center.
        // `ComputeTurning` gives its angle around the track center, 0..360.
        Vector2 contactPos = transform.TransformPoint (center.center);
        TurningParams tp = ComputeTurning (circlePos, contactPos, tc.isClockWise);
        // The track's own z rotation is subtracted to turn the world angle into the head's local
        // angle. A left turn adds 180 so the head faces the opposite way along the circle.
        float angle = transform.parent.transform.eulerAngles.z;

        fishMotion.SetBlendLimit = 1.5f;

        // On a swirl the head turns in 0.1 s instead of 0.4 s.
        if (tc.IsSwirl ()) 
        {
            if (tp.isRightTurning) 
            {
                fishMotion.UpdateSkeletonMotion ("ToRightMotion");
                fishMotion.UpdateHeadDirection (tp.angle - angle, 0.1f);
            } else 
            {
                fishMotion.UpdateSkeletonMotion ("ToLeftMotion");
                fishMotion.UpdateHeadDirection (tp.angle - angle + 180, 0.1f);
            }
        } 
        else 
        {
            if (tp.isRightTurning) {
                fishMotion.UpdateSkeletonMotion ("ToRightMotion");
                fishMotion.UpdateHeadDirection (tp.angle - angle, 0.4f);
            } else {
                fishMotion.UpdateSkeletonMotion ("ToLeftMotion");
                fishMotion.UpdateHeadDirection (tp.angle - angle + 180, 0.4f);
            }
        }

        // The snap position is computed now, while the local position still reflects where the
        // fish hit the track.
        Vector2 correctPos = getCorrectPosInTrack (targetTrack);

        if (tc.IsSwirl ()) 
        {
            // A swirl takes over the fish through `shrink` and touch stays disabled. A normal
            // track instead slides the fish to the corrected radius over 1.5 s, under a tween name
            // that a later tap stops.
            disableTouch ();
            targetTrack.GetComponent<Swirl> ().shrink (this.gameObject);
        }
        else
            iTween.MoveTo(gameObject, iTween.Hash("name", "fishPosMove","isLocal",true,"x",correctPos.x,"y",correctPos.y
                ,"time",1.5f));
    }

    public void EnterGoal(GameObject targetTrack)
    {
        SetAbleToChangeColor (false);
        SetCameraFollowing (false);
        stageManager.SetAdAble (false);
        // Touch and ads stay off after reaching the goal.
        disableTouch ();

        setTargetToParent (targetTrack);

        BoxCollider2D center = GetComponent<BoxCollider2D> ();
        Vector2 circlePos = new Vector2 (targetTrack.transform.position.x, targetTrack.transform.position.y);
        Vector2 contactPos = transform.TransformPoint(center.center);

        fishMotion.SetBlendLimit = 1.5f;

        // Clear type 1 turns the head toward the goal center (the contact-to-center angle minus
        // 90) and eases into the center in 1.5 s. Any other type turns along the circle as on a
        // counter-clockwise track and drifts to the center linearly over 4 s.
        if (targetTrack.GetComponent<Goal> ().getClearType () == 1) 
        {
            float angle = GetAngle (circlePos - contactPos);
            angle -= 90;
            fishMotion.UpdateSkeletonMotion ("ToRightMotion");
            fishMotion.UpdateHeadDirection (angle, 0.4f);

            iTween.MoveTo(gameObject, iTween.Hash("name", "moveInside", "isLocal", true, "x", 0, "y", 0, "easetype", iTween.EaseType.easeOutSine
                , "time", 1.5f));

        } 
        else 
        {
            TurningParams tp = ComputeTurning (circlePos, contactPos, false);
            float angle = transform.parent.transform.eulerAngles.z;

            if (tp.isRightTurning) {
                fishMotion.UpdateSkeletonMotion ("ToRightMotion");
                fishMotion.UpdateHeadDirection (tp.angle - angle, 0.4f);
            } else {
                fishMotion.UpdateSkeletonMotion ("ToLeftMotion");
                fishMotion.UpdateHeadDirection (tp.angle - angle + 180, 0.4f);
            }

            iTween.MoveTo(gameObject, iTween.Hash("name", "moveInside", "isLocal", true, "x", 0, "y", 0, "easetype", iTween.EaseType.linear
                , "time", 4.0f));
        }
    }

    #endregion

    #region change color

    //点に触れたときに呼ばれる色を変更する処理
    void changeColorStep(ColorChanger c)
    {
        string nextColor = c.getColor ();
        int type = c.getType ();

        bool shouldResetGoal = false;
        bool isCollided = false;

        // At step 0 only a type 1 changer does anything. It adopts its color at step 1, and the
        // goal samples are reset for the new color. The contact still counts, so the changer is
        // reported even when the step stays 0.
        if (currentStep == 0)
        {
            if (type == 1) {
                currentColor = nextColor;
                currentStep = 1;
                shouldResetGoal = true;
            }
            isCollided = true;
        }
        else {
            // At a nonzero step, type 1 raises the step only if the colors match, and type -1
            // lowers it for any color. A type 1 changer of another color is ignored and not
            // reported. Example: red step 3 passing red type 1 gives 4; passing it again gives 5,
            // clamped to 4.
            if ((type == 1 && currentColor == nextColor) || type == -1) {
                currentStep += type;
                isCollided = true;
            }
        }

        if (currentStep < 0) {
            currentStep = 0;
        }

        if (currentStep >= COLOR_STEP_NUM) {
            currentStep = COLOR_STEP_NUM;
        }

        setColor();

        // A new color needs the full sample reset; a step change only updates the step display.
        if (shouldResetGoal) {
            stageManager.ResetColorSamples (currentColor, currentStep, goal.color, goal.step);
        } else {
            stageManager.SetColorStep (currentStep);
        }

        if (isCollided) {
            // The changer manager is told which changer was used.
            FindObjectOfType<ColorChangerManager> ().updateDisabled (c);
        }

    }

    //currentColorとcurrentStepの色をマテリアルに反映する
    void setColor()
    {
        // The goal's glow follows the fish's color and step, so the two always stay in sync.
        fishMotion.UpdateColors (currentColor, currentStep);
        goal.ChangeGlow (currentColor, currentStep);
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
        // The result angle is the direction from the track center to the contact point. A
        // clockwise track means a left turn, and any other track a right turn.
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
        // `Atan2` returns -180..180 degrees, and negatives are shifted into 0..360. Example: (0,
        // -1) gives -90, which becomes 270.
        float angle = Mathf.Atan2 (v.y, v.x) * 180.0f / Mathf.PI;
        if (angle < 0)
            angle += 360;

        return angle;
    }

    private void PassColorChanger(Collider2D objectCollider)
    {
        // Ordinary changers act only while the fish is flying.
        if (!ableToChangeColor) 
            return;

        ColorChanger colorChanger = objectCollider.gameObject.GetComponent<ColorChanger> ();
        if (colorChanger.isAble()) {

            colorChanger.PassEffect ();

            Vector3 pos = transform.TransformPoint (GetComponent<BoxCollider2D> ().center);
            InkDropAnimation ida = objectCollider.gameObject.GetComponentInChildren<InkDropAnimation> ();

            if (ida != null) {
                // Curved changers drop ink at the fish's position; straight-line changers use the
                // animation's own position. Type -1 always drops gray ink, and otherwise only red
                // and black have a drop.
                if(!colorChanger.IsStraightLine())
                {
                    if (colorChanger.type == -1) 
                        ida.FireInkDropAnimation ("Gray", pos);
                    else if (colorChanger.color == "red") 
                        ida.FireInkDropAnimation ("Red", pos);
                    else if (colorChanger.color == "black") 
                        ida.FireInkDropAnimation ("Black", pos);
                }
                else
                {
                    if (colorChanger.type == -1) 
                        ida.FireInkDropAnimation ("Gray");
                    else if (colorChanger.color == "red") 
                        ida.FireInkDropAnimation ("Red");
                    else if (colorChanger.color == "black") 
                        ida.FireInkDropAnimation ("Black");
                }

            }

            // The color step changes after the effect plays. A disposable changer is destroyed
            // only after `changeColorStep` has passed it to the manager.
            changeColorStep (colorChanger);

            if (colorChanger.IsDisposable()) {
                colorChanger.DestroySelf ();
            }
        }
    }

    private void PassColorChangerSuper(Collider2D objectCollider)
    {
        ColorChangerSuper changer = objectCollider.gameObject.GetComponent<ColorChangerSuper> ();

        // A super changer is usable only at step 0. At any other step its collider becomes solid,
        // so the fish bounces off it and `OnCollisionExit2D` restores it.
        if (currentStep != 0) {
            objectCollider.isTrigger = false;
            return;
        } 

        changer.PassEffect ();
        // The fish takes the changer's enabled color at step 1. Then every ordinary changer is
        // recolored to that color, and every super changer to the changer's next color.
        currentColor = changer.getEnabledColor ();
        currentStep = 1;
        setColor ();
        FindObjectOfType<ColorChangerManager> ().ChangeAllChargerColor (currentColor);
        FindObjectOfType<ColorChangerManager> ().ChangeAllSuperChangerColor (changer.getNextColor ());
    }

    #region eyes and wall

    private bool ShouldTurnRight(float currentAngle, float targetAngle)
    {
        // A negative target is shifted once into 0..360. The result is true when the current angle
        // lies within 180 degrees counter-clockwise from the target. Example: target 30 turns
        // right for current angles 30..210, and target 300 turns right for 300..360 and 0..120.
        if (targetAngle < 0)
            targetAngle += 360;
        if (targetAngle >= 0 && targetAngle < 180) 
        {
            float bound = targetAngle + 180;
            if (currentAngle >= targetAngle && currentAngle <= bound) 
                return true;
            else
                return false;
        } 
        else 
        {
            float bound = targetAngle - 180;
            if ((currentAngle >= targetAngle && currentAngle < 360) || (currentAngle >= 0 && currentAngle < bound)) 
                return true;
            else
                return false;
        }
    }

    void HitWall()
    {
        float currentAngle = fishMotion.transform.localEulerAngles.z;
        // The head angle is the travel direction minus 90, the inverse of the +90 used at launch.
        // It can be negative; `ShouldTurnRight` normalises it for the comparison.
        float angleToTurn = GetAngle (rigidbody2D.velocity) - 90.0f;
        bool isRightTurn = ShouldTurnRight (currentAngle, angleToTurn);

        if (isRightTurn) {
            fishMotion.UpdateSkeletonMotion ("ToQuickTurnRightMotion");
            fishMotion.UpdateHeadDirection (angleToTurn, this.wallTurningTime);
        } else {
            fishMotion.UpdateSkeletonMotion ("ToQuickTurnLeftMotion");
            fishMotion.UpdateHeadDirection (angleToTurn, this.wallTurningTime);
        }
    }

    #endregion

    public void enableTouch()
    {
        isTouchable = true;
    }

    public void disableTouch()
    {
        isTouchable = false;
    }

    public void EnableTouchAfterShowingMap()
    {
        // Touch returns once the map overview ends, and the tutorial panel opened in `Start` is
        // hidden.
        isTouchable = true;
        if (setting != null) {
			setting.ToggleTutorialPanel(false);
        }
    }

    /**
     * correct the distance between fish and center
     * so that the fish won't get out of the trackes when different track has different radius.
     **/  
    public float GetCorrectDisFromCenter(float trackRadius)
    {
        // The start distance scales by the ratio of the radii. Example: starting at distance 2 on
        // radius 4, a radius 6 track gives 3.
        return trackRadius * initialDisFromCenter / initialTrackRadius;
    }

    private void setTargetToParent(GameObject targetTrack)
    {
        gameObject.transform.parent = targetTrack.transform;
        // A kinematic body with zero velocity stops physics from moving the fish while it is
        // parented to the track.
        rigidbody2D.isKinematic = true;
        rigidbody2D.velocity = Vector2.zero;
        inTrack = true;
    }

    public void ChangeCameraPos(GameObject g)
    {
        // Camera jumps apply only on scrolling stages. A swirl sets both x and y; a track moves
        // only x.
        if (!isBigScreen)
            return;
		
        Swirl s = g.GetComponent<Swirl> ();
        if (s != null) {
            Vector2 pos = s.GetCameraPos ();
            if (pos != (Vector2)mainCamera.transform.position) {
                mainCamera.transform.position = new Vector3 (pos.x, pos.y, mainCamera.transform.position.z);
            }
        } else {
            TrackCenter tc = g.GetComponent<TrackCenter> ();
            mainCamera.transform.position = new Vector3 (
                tc.GetCameraPosX (), mainCamera.transform.position.y, mainCamera.transform.position.z);
        }
    }

    private void SetCameraFollowing(bool flag)
    {
        if (isBigScreen && cameraMovement != null)
        {
            cameraMovement.SetFollowing (flag);
        }
    }

    private Vector2 getCorrectPosInTrack(GameObject targetTrack )
    {
        float trackRadius = targetTrack.GetComponent<CircleCollider2D>().radius;
        float correctDisFromCenter = GetCorrectDisFromCenter (trackRadius);
        float currentDisFromCenter = ((Vector2)transform.localPosition).magnitude;
        // The current local direction is kept and its length is rescaled. Example: local (3, 4)
        // has length 5, and a target of 2.5 gives (1.5, 2).
        Vector2 correctPos = (Vector2)transform.localPosition * correctDisFromCenter / currentDisFromCenter ;

        return correctPos;
    }

    public bool IsInTrack()
    {
        return inTrack;
    }

    #endregion

    #region change step and pos randomly(ad)

    public void ChangeStepRandom()
    {
        int min = 1;
        int max = 5;

        // `Random.Range` with ints excludes the max, so 1..4 is added. Modulo 5 then keeps the
        // step in 0..4, and any current step in that range changes. Example: step 3 plus 4 is 7,
        // which becomes 2.
        int newStep = Random.Range (min, max) + currentStep;
        currentStep = newStep % 5;
        setColor ();
        stageManager.SetColorStep (currentStep);
    }

    public void ChangePosRandom()
    {
        // Every track except the current parent is a candidate, and one is picked at random.
        TrackCenter[] tracks = FindObjectsOfType<TrackCenter> ();
        int trackLength = tracks.Length;
        TrackCenter[] movableTracks = new TrackCenter[trackLength];
        int index = 0;

        for(int i=0; i<trackLength; i++)
        {
            //ignore current track
            if (tracks [i].gameObject == transform.parent.gameObject)
                continue;
            
            movableTracks [index++] = tracks [i];
        }

        int targetIndex = Random.Range (0, index);
        transform.parent = movableTracks [targetIndex].transform;
        // The fish's rotation on the track is set by its direction: 180 on a clockwise track, 0 on
        // any other.
        if (movableTracks [targetIndex].isClockWise)
            transform.localEulerAngles = new Vector3 (0, 0, 180);
        else
            transform.localEulerAngles = Vector3.zero;

        float correctDisFromCenter = GetCorrectDisFromCenter
            (movableTracks [targetIndex].GetComponent<CircleCollider2D> ().radius);

        // The fish is placed along its original start direction, at the radius-corrected distance
        // for the new track.
        Vector2 movePos = initialPos * correctDisFromCenter / initialPos.magnitude;
        transform.localPosition = new Vector3 (movePos.x, movePos.y, transform.localPosition.z);

        ChangeCameraPos (movableTracks [targetIndex].gameObject);

        if (movableTracks [targetIndex].WillDisappear ()) 
        {
            movableTracks [targetIndex].StartDisappearing();
        }
    }

    #endregion

    #region Swirl

    private void SetAbleToChangeColor(bool flag)
    {
        ableToChangeColor = flag;
    }


    #endregion
}

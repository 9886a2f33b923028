/*
 * Drives a computer-controlled car along a track whose straights head either +x (yaw 90) or -z
 * (yaw 180). GameReady or ContinueGame resets the car and reads the map's corner list, and
 * CarStart sets it moving. Each physics step, FixedUpdate runs the state machine in CarDrift: Move
 * ramps up speed, DriftLeft and DriftRight bend the travel direction, and Fly leaves motion to the
 * rigidbody. Then the car moves by translation, and FixedUpdate checks whether it has passed a
 * randomized drift point before the next corner. Collision callbacks count road contacts to switch
 * between Fly and drifting, and a downward raycast with a countdown decides death.
 */
using DG.Tweening;
using System;
using UnityEngine;
using DG.Tweening.Core;

public class CarControllerAI : MonoBehaviour
{
    public CarItem carItem;

    public MapCreater mapCreater;

    public CarChallengeControl carChallenge;

    /// <summary>
    /// Gates UpdateSpeed and DriftOnRoadFace. GameReady, ContinueGame and the Die and Finish states
    /// clear it, and CarStart sets it.
    /// </summary>
    private bool isCanMove;

    /// <summary>
    /// World-space direction that UpdateSpeed translates along. In Move it is reset to
    /// transform.forward every step, and during a drift it is rotated without touching the visible
    /// yaw.
    /// </summary>
    public Vector3 curMoveDir;

    public Vector3 lastLeavePos;

    public Vector3 continuePos;

    [HideInInspector]
    public Rigidbody rigid;

    /// <summary>
    /// The running yaw tween from StartCarTurn. StopCarTurn kills it before a new one starts, so
    /// two tweens never fight over the yaw.
    /// </summary>
    private TweenerCore<float, float, DG.Tweening.Plugins.Options.FloatOptions> turnTweener;

    public float turnTime;

    /// <summary>
    /// The [HideInInspector] attribute hides this from the inspector only.
    /// </summary>
    [HideInInspector]
    public int continueTimes = 2;

    public float curMoveSpeed;

    /// <summary>
    /// Degrees per second that RotateCurDir moves angleTarget. GameReady overwrites it as ID * 1.6
    /// + 80, so ID 10 gives 96.
    /// </summary>
    public float rotateSpeed = 150f;

    /// <summary>
    /// Turn radius per unit of speed in CarDriftState. Speed cancels out, so the direction turns at
    /// 1/carContrl radians per second. ID 10 gives 0.54, about 1.85 rad/s.
    /// </summary>
    public float carContrl;

    public float carRadian;

    /// <summary>
    /// Chooses the drift steering: true uses RotateCurDir, which works in degrees on angleTarget,
    /// and false uses RotateByY with EndDrift.
    /// </summary>
    public bool IsDirftModelRot;

    /// <summary>
    /// Enables snapping the car's height to the Road layer in DriftOnRoadFace. IsOnRoadFly is the
    /// runtime flag that pauses this after a raycast miss.
    /// </summary>
    public bool IsDriftOnRoadFace;

    private bool IsOnRoadFly;

    public CarState carState;

    private CarState lastState;

    /// <summary>
    /// Number of colliders the car is touching now. OnCollisionEnter increments it and
    /// OnCollisionExit decrements it, and only the 0 to 1 and 1 to 0 changes switch state.
    /// </summary>
    public int roadNum;

    public CarWheel[] carWheels;

    public bool isDie;

    public bool isFinish;

    private bool isStart;

    public ParticleSystem[] smokePs;

    public TrailRenderer[] trails;

    public float roadMaxSpeed;

    public float finishAngle;

    public GameModel gameModel;

    /// <summary>
    /// Shared corner list from the map. Index roadCornerIndex is the next corner, and FixedUpdate
    /// also reads index - 1, so the index starts at 1.
    /// </summary>
    public System.Collections.Generic.List<RoadCorner> roadCornerList;

    public int roadCornerIndex;

    private RoadCorner roadCorner;

    private float AISpeed;

    /// <summary>
    /// Only 'A', 'B', 'C', 'D' and 'S' set AIYValue in GameReady. Any other value leaves it
    /// unchanged.
    /// </summary>
    public char AILevel;

    /// <summary>
    /// Threshold on the squared random roll in CalDriftAI. With the roll squared, roll &lt;=
    /// AIYValue exactly when the unsquared draw is at most its root, e.g. 9 for 81.
    /// </summary>
    private float AIYValue;

    /// <summary>
    /// Distance before a corner's inside point at which a drift nominally begins: AISpeed *
    /// roadMaxSpeed.
    /// </summary>
    private float saftDriftDis;

    private float halfSaftDirftDis;

    private float cornerX;

    private float cornerZ;

    private Vector3 tempRoadFaceRot;

    private float timerCarContrl;

    /// <summary>
    /// Sweep angle in degrees used by RotateCurDir. 90 means heading +x and 0 means heading -z.
    /// </summary>
    public float angleTarget;

    /// <summary>
    /// Yaw that CarMoveState eases toward (90 or 180). OnCollisionEnter also reads it to choose the
    /// drift direction on landing.
    /// </summary>
    public float stateTargetAngle;

    private float angleDelta;

    private float stateAngleDelta;

    private Vector3 stateAngle;

    private Vector3 flyAngle;

    /// <summary>
    /// Seconds of no road below the car before JudgeDie reports death. It resets to 1.5 over road
    /// and is set to 2 on each collision.
    /// </summary>
    public float dieWaitTime = 1.5f;

    public Transform frontLight1Parent;
    public Transform frontLight2Parent;
    public Transform light1;
    public Transform light2;
    public GameObject lightPrefab;

    private void Awake()
    {
        this.rigid = base.GetComponent<Rigidbody>();
        // Height snapping starts enabled whenever the feature itself is enabled.
        this.IsOnRoadFly = this.IsDriftOnRoadFace;
    }

    /// <summary>
    /// Starts every smoke system looping. The coroutine clears the loop flag shortly after, so each
    /// system finishes its current cycle (0.5 s after GameReady) and stops by itself.
    /// </summary>
    public void PlaySmokePS()
    {
        if (this.smokePs != null)
        {
            for (int i = 0; i < this.smokePs.Length; i++)
            {
                this.smokePs[i].loop = true;
                this.smokePs[i].Play();
            }
        }
        base.StartCoroutine(this.StopSmokePS());
    }

    private System.Collections.IEnumerator StopSmokePS()
    {
        yield return new WaitForSeconds(0.01f);

        if (this.smokePs != null)
        {
            for (int i = 0; i < this.smokePs.Length; i++)
            {
                this.smokePs[i].loop = false;
            }
        }
    }

    public void PlayTrail()
    {
        if (this.trails != null)
        {
            for (int i = 0; i < this.trails.Length; i++)
            {
                this.trails[i].enabled = true;
            }
        }
    }

    public void StopTrail()
    {
        if (this.trails != null)
        {
            for (int i = 0; i < this.trails.Length; i++)
            {
                this.trails[i].enabled = false;
            }
        }
    }

    private void Start()
    {
        this.curMoveDir = base.transform.forward;
        // Physics may not yaw the car. Yaw changes only through the tweens and the direct euler
        // writes in this class.
        this.rigid.constraints = RigidbodyConstraints.FreezeRotationY;
        this.rigid.centerOfMass = new Vector3(0f, 0.3f, 0.25f);
        this.stateTargetAngle = base.transform.eulerAngles.y;
    }

    public void GameReady()
    {
        this.roadCornerList = CarGameController.Instance.mapCreater.roadCornerList;
        this.roadCornerIndex = 1;
        this.roadCorner = this.roadCornerList[this.roadCornerIndex];
        this.SetState(CarState.Invalid);
        this.roadMaxSpeed = this.carItem.Speed;
        this.rotateSpeed = this.carItem.ID * 1.6f + 80f;
        this.carContrl = 0.6f - this.carItem.ID * 0.006f;
        this.AISpeed = 0.56f - (this.carItem.ID - 1) * 0.0057142857f;
        // Example: ID 1 gives AISpeed 0.56, so with roadMaxSpeed 20 the safe distance is 11.2 and
        // the half is 5.6.
        this.saftDriftDis = this.AISpeed * this.roadMaxSpeed;
        this.halfSaftDirftDis = this.saftDriftDis * 0.5f;
        // Nested checks mapping the level letter to AIYValue.
        char level = this.AILevel;
        if (level != 'A')
        {
            if (level != 'B')
            {
                if (level != 'C')
                {
                    if (level != 'D')
                    {
                        if (level == 'S')
                        {
                            this.AIYValue = 90.25f;
                        }
                    }
                    else
                    {
                        this.AIYValue = 36f;
                    }
                }
                else
                {
                    this.AIYValue = 49f;
                }
            }
            else
            {
                this.AIYValue = 64f;
            }
        }
        else
        {
            this.AIYValue = 81f;
        }
        this.curMoveSpeed = 0f;
        this.roadNum = 0;
        this.isCanMove = false;
        // Yaw 90 makes forward point along +x, the direction of the first straight.
        base.transform.eulerAngles = new Vector3(0f, 90f, 0f);
        this.isDie = false;
        this.isFinish = false;
        this.stateTargetAngle = base.transform.eulerAngles.y;
        this.curMoveDir = base.transform.forward;
        // Components are gathered again on every call, so children swapped in before GameReady are
        // picked up.
        this.carWheels = base.transform.GetComponentsInChildren<CarWheel>();
        this.smokePs = base.transform.GetComponentsInChildren<ParticleSystem>();
        this.trails = base.transform.GetComponentsInChildren<TrailRenderer>();
        this.StopWheels();
        // Trails get a zero lifetime and are disabled, so no streak is drawn from where the car
        // was reset.
        for (int i = 0; i < this.trails.Length; i++)
        {
            this.trails[i].gameObject.layer = 0;
            this.trails[i].time = 0f;
            this.trails[i].enabled = false;
        }
        for (int j = 0; j < this.smokePs.Length; j++)
        {
            this.smokePs[j].gameObject.layer = 0;
            ParticleSystem.MainModule main = this.smokePs[j].main;
            main.duration = 0.5f;
            this.smokePs[j].startLifetime = 0.5f;
        }
    }

    /// <summary>
    /// Puts the car back on the track after a death. Unlike GameReady, it keeps the tuning values
    /// and component arrays, so GameReady must have run first.
    /// </summary>
    public void ContinueGame()
    {
        int index = 1;
        // Picks the highest index whose inside point x is still behind the car, and falls back to
        // 1 if none is: as in GameReady, FixedUpdate reads index - 1.
        for (int i = 1; i < this.roadCornerList.Count; i++)
        {
            if (base.transform.position.x > this.roadCornerList[i].insidePoint.x)
            {
                index = i;
            }
        }
        this.roadCornerIndex = index;
        this.roadCorner = this.roadCornerList[this.roadCornerIndex];
        // SetState returns early if the state is already Invalid, which is why the speed is also
        // zeroed directly below.
        this.SetState(CarState.Invalid);
        this.curMoveSpeed = 0f;
        this.roadNum = 0;
        this.isCanMove = false;
        base.transform.eulerAngles = new Vector3(0f, 90f, 0f);
        this.isDie = false;
        this.isFinish = false;
        this.stateTargetAngle = base.transform.eulerAngles.y;
        this.curMoveDir = base.transform.forward;
        this.StopWheels();
        for (int i = 0; i < this.trails.Length; i++)
        {
            this.trails[i].gameObject.layer = 0;
            this.trails[i].time = 0f;
            this.trails[i].enabled = false;
        }
        for (int j = 0; j < this.smokePs.Length; j++)
        {
            this.smokePs[j].gameObject.layer = 0;
            ParticleSystem.MainModule main = this.smokePs[j].main;
            main.duration = 0.5f;
            this.smokePs[j].startLifetime = 0.5f;
        }
    }

    /// <summary>
    /// Sets Move directly rather than through SetState, so the heading is not snapped here. Speed
    /// starts at 0 and AddMoveSpeed ramps it, while the wheels get the top speed straight away.
    /// </summary>
    public void CarStart()
    {
        this.isCanMove = true;
        this.curMoveDir = base.transform.forward;
        this.carState = CarState.Move;
        this.StartWheels();
        this.UpdateWheelSpeed(this.roadMaxSpeed);
        // isStart turns on the corner logic in FixedUpdate and the TurnRightAI and TurnLeftAI
        // calls.
        this.isStart = true;
        Debug.Log("速度：" + this.curMoveSpeed);
        for (int i = 0; i < this.trails.Length; i++)
        {
            this.trails[i].time = 0.3f;
            this.trails[i].enabled = true;
        }
    }

    /// <summary>
    /// Keyboard shortcuts for testing. S starts the car at speed 20 without setting isStart, so the
    /// corner logic stays off unless CarStart has run.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            CarGameController.Instance.mapCreater.StarGame();
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            this.isCanMove = true;
            this.curMoveDir = base.transform.forward;
            this.carState = CarState.Move;
            this.StartWheels();
            this.UpdateWheelSpeed(this.curMoveSpeed);
            this.curMoveSpeed = 20f;
        }
        if (Input.GetKeyDown(KeyCode.E))
        {
            this.isCanMove = false;
            this.StopWheels();
        }
        if (Input.GetKeyDown(KeyCode.Q))
        {
            // 切换白天夜晚场景
            this.carChallenge.SetLightState();
        }
    }

    /// <summary>
    /// Turn from +x toward -z. In the air it only starts the yaw tween. On the ground it enters
    /// DriftLeft, whose state change starts that same tween.
    /// </summary>
    protected void TurnRightAI()
    {
        if (!this.isStart)
        {
            return;
        }
        if (this.carState == CarState.Finish || this.carState == CarState.Die)
        {
            return;
        }
        if (this.carState == CarState.Fly)
        {
            Debug.Log("-----------------------------Right AI" + base.name);
            this.StartCarTurn(Vector3.right, Vector3.back);
        }
        else
        {
            this.SetState(CarState.DriftLeft);
        }
        // Example: yaw 90 gives angleTarget 90, which RotateCurDir lowers to 0 (heading -z).
        this.angleTarget = 180f - base.transform.eulerAngles.y;
        this.stateTargetAngle = 180f;
        this.PlaySmokePS();
        // The sound plays only when a drift actually began, not while flying.
        if (this.carState == CarState.DriftLeft || this.carState == CarState.DriftRight)
        {
            SoundControl.Instance.PlaySound("Drift01", 1f);
        }
    }

    /// <summary>
    /// Turn from -z toward +x, the mirror of TurnRightAI. RotateCurDir raises angleTarget from 0 to
    /// 90 here.
    /// </summary>
    protected void TurnLeftAI()
    {
        if (!this.isStart)
        {
            return;
        }
        if (this.carState == CarState.Finish || this.carState == CarState.Die)
        {
            return;
        }
        if (this.carState == CarState.Fly)
        {
            Debug.Log("-----------------------------Left AI" + base.name);
            this.StartCarTurn(Vector3.back, Vector3.right);
        }
        else
        {
            this.SetState(CarState.DriftRight);
        }
        this.angleTarget = 180f - base.transform.eulerAngles.y;
        this.stateTargetAngle = 90f;
        this.PlaySmokePS();
        if (this.carState == CarState.DriftLeft || this.carState == CarState.DriftRight)
        {
            SoundControl.Instance.PlaySound("Drift01", 1f);
        }
    }

    /// <summary>
    /// Time.deltaTime inside FixedUpdate returns the fixed timestep. CarDrift therefore advances
    /// motion once per physics step before any corner check.
    /// </summary>
    private void FixedUpdate()
    {
        this.CarDrift(Time.deltaTime);
        // Once the index passes the last corner, no further turns are triggered.
        if (this.isStart && this.roadCornerIndex <= this.roadCornerList.Count - 1)
        {
            // Type 0 corners are passed by moving along +x and lead to a right turn. Other types
            // are passed along -z and lead to a left turn.
            if (this.roadCorner.turnCornerType == 0)
            {
                if (this.carState != CarState.DriftLeft && this.carState != CarState.DriftRight)
                {
                    // CalDriftAI draws a new random threshold on every step, so the turn point
                    // jitters until the car crosses it.
                    if (base.transform.position.x > this.CalDriftAI(0))
                    {
                        this.roadCornerIndex++;
                        // roadCorner keeps the last corner when the index runs past the end, and
                        // the outer check then stops.
                        if (this.roadCornerIndex <= this.roadCornerList.Count - 1)
                        {
                            this.roadCorner = this.roadCornerList[this.roadCornerIndex];
                        }
                        this.TurnRightAI();
                        return;
                    }
                }
                else if (base.transform.position.x >= (this.roadCorner.insidePoint.x + this.roadCornerList[this.roadCornerIndex - 1].insidePoint.x) * 0.5f)
                {
                    this.roadCornerIndex++;
                    if (this.roadCornerIndex <= this.roadCornerList.Count - 1)
                    {
                        this.roadCorner = this.roadCornerList[this.roadCornerIndex];
                    }
                    this.TurnRightAI();
                    return;
                }
            }
            else if (this.carState != CarState.DriftLeft && this.carState != CarState.DriftRight)
            {
                if (base.transform.position.z < this.CalDriftAI(1))
                {
                    this.roadCornerIndex++;
                    if (this.roadCornerIndex <= this.roadCornerList.Count - 1)
                    {
                        this.roadCorner = this.roadCornerList[this.roadCornerIndex];
                    }
                    this.TurnLeftAI();
                    return;
                }
            }
            else if (base.transform.position.z <= (this.roadCornerList[this.roadCornerIndex - 1].insidePoint.z + this.roadCorner.insidePoint.z) * 0.5f)
            {
                this.roadCornerIndex++;
                if (this.roadCornerIndex <= this.roadCornerList.Count - 1)
                {
                    this.roadCorner = this.roadCornerList[this.roadCornerIndex];
                }
                this.TurnLeftAI();
            }
        }
    }

    /// <summary>
    /// Returns the coordinate at which to start drifting: x when driftDir is 0, and z (travelled in
    /// decreasing order) otherwise. The base point is the safe distance before the inside point,
    /// corrected by half the road width. A squared roll in 0..100 maps to an offset of 0 to
    /// halfSaftDirftDis when the roll is at or below AIYValue, and of halfSaftDirftDis to
    /// saftDriftDis above it. A coin flip puts the offset earlier or later. Example with 'A' (81):
    /// a draw of 5 gives roll 25 and an offset of about 0.31 of the half.
    /// </summary>
    private float CalDriftAI(int driftDir)
    {
        float driftPoint = (driftDir != 0) ? (this.roadCorner.insidePoint.z + (this.saftDriftDis - 0.5f * this.roadCorner.roadWidth)) : (this.roadCorner.insidePoint.x - (this.saftDriftDis - 0.5f * this.roadCorner.roadWidth));
        int side = UnityEngine.Random.Range(0, 2);
        float roll = UnityEngine.Random.Range(0f, 10f);
        roll *= roll;
        float offset;
        if (roll <= this.AIYValue)
        {
            offset = roll / this.AIYValue * this.halfSaftDirftDis;
        }
        else
        {
            offset = this.halfSaftDirftDis + (roll - this.AIYValue) / (100f - this.AIYValue) * this.halfSaftDirftDis;
        }
        // On side 0 the offset moves the point earlier along the direction of travel. Travel along
        // z is decreasing, so the sign is reversed for driftDir 1.
        if (side == 0)
        {
            if (driftDir != 0)
            {
                return driftPoint + offset;
            }
            return driftPoint - offset;
        }
        else
        {
            if (driftDir != 0)
            {
                return driftPoint - offset;
            }
            return driftPoint + offset;
        }
    }

    /// <summary>
    /// Steps the current state, then applies movement, height snapping, the pitch and roll limits
    /// and the death check, in that order.
    /// </summary>
    protected void CarDrift(float timedelta)
    {
        switch (this.carState)
        {
            case CarState.Move:
                this.CarMoveState(timedelta);
                break;
            case CarState.DriftLeft:
                this.CarDriftState(timedelta);
                break;
            case CarState.DriftRight:
                this.CarDriftState(timedelta);
                break;
            case CarState.Fly:
                this.CarFlyState(timedelta);
                break;
            case CarState.Invalid:
                break;
            case CarState.Die:
                break;
            case CarState.Finish:
                break;
        }
        this.UpdateSpeed();
        this.DriftOnRoadFace();
        this.SureRotation();
        this.CheckDie();
    }

    /// <summary>
    /// Keeps the car glued to the road height while snapping is on. A missed raycast turns snapping
    /// off until a collision or JudgeDie in Move turns it back on.
    /// </summary>
    private void DriftOnRoadFace()
    {
        if (!this.isCanMove)
        {
            return;
        }
        if (this.IsDriftOnRoadFace && this.IsOnRoadFly)
        {
            Vector3 rayOrigin = new Vector3(base.transform.position.x, base.transform.position.y + 1f, base.transform.position.z);
            RaycastHit raycastHit;
            if (Physics.Raycast(new Ray(rayOrigin, Vector3.down), out raycastHit, 500f, LayerMask.GetMask("Road")))
            {
                base.transform.position = new Vector3(base.transform.position.x, raycastHit.point.y, base.transform.position.z);
            }
            else
            {
                this.IsOnRoadFly = false;
            }
        }
    }

    /// <summary>
    /// The zero-speed guard avoids dividing by a zero turn radius. The per-step angle works out to
    /// ±timedelta / carContrl.
    /// </summary>
    private void CarDriftState(float timedelta)
    {
        if (this.curMoveSpeed == 0f)
        {
            this.carState = CarState.Move;
            return;
        }
        float moveStep = this.curMoveSpeed * timedelta;
        float turnRadius = this.curMoveSpeed * this.carContrl;
        // DriftLeft turns by a positive angle, which RotateByY bends from +x toward -z. DriftRight
        // bends the other way.
        float radian = ((this.carState == CarState.DriftLeft) ? 1 : -1) * moveStep / turnRadius;
        this.carRadian = radian;
        if (this.IsDirftModelRot)
        {
            RotateCurDir();
        }
        else
        {
            curMoveDir = RotateByY(curMoveDir, radian);
            EndDrift();
        }
    }

    /// <summary>
    /// Rotates a direction about the Y axis by rad radians, using only x and z. Example: (1,0,0) by
    /// a small positive angle gains a negative z.
    /// </summary>
    static Vector3 RotateByY(Vector3 dir, float rad)
    {
        var cosA = (float)Math.Cos(rad);
        var sinA = (float)Math.Sin(rad);
        var z = dir.z;
        dir.z = z * cosA - dir.x * sinA;
        dir.x = z * sinA + dir.x * cosA;
        return dir;
    }

    /// <summary>
    /// Re-reads forward as the move direction each step and eases yaw toward stateTargetAngle at 20
    /// degrees per second, clamped so it never overshoots.
    /// </summary>
    private void CarMoveState(float timedelta)
    {
        this.curMoveDir = base.transform.forward;
        if (this.carState == CarState.Move && base.transform.eulerAngles.y != this.stateTargetAngle)
        {
            this.stateAngle = base.transform.eulerAngles;
            if (this.stateAngle.y > this.stateTargetAngle)
            {
                this.stateAngle.y -= 20f * timedelta;
                if (this.stateAngle.y < this.stateTargetAngle)
                {
                    this.stateAngle.y = this.stateTargetAngle;
                }
            }
            else
            {
                this.stateAngle.y += 20f * timedelta;
                if (this.stateAngle.y > this.stateTargetAngle)
                {
                    this.stateAngle.y = this.stateTargetAngle;
                }
            }
            base.transform.eulerAngles = this.stateAngle;
        }
        this.AddMoveSpeed(timedelta);
    }

    /// <summary>
    /// Dividing by about 2/3 means speed goes from 0 to roadMaxSpeed in about 0.67 s. Any excess is
    /// clamped back to the maximum.
    /// </summary>
    private void AddMoveSpeed(float timedelta)
    {
        if (this.curMoveSpeed < this.roadMaxSpeed)
        {
            this.curMoveSpeed += this.roadMaxSpeed / 0.6666667f * timedelta;
        }
        if (this.curMoveSpeed > this.roadMaxSpeed)
        {
            this.curMoveSpeed = this.roadMaxSpeed;
        }
    }

    /// <summary>
    /// While nose-up (negative pitch), pitches the nose down at a rate proportional to the pitch,
    /// 100 degrees per second per 60 degrees, kept within 30 to 450. Example: -30 gives 50 degrees
    /// per second. The result is clamped to -60..25.
    /// </summary>
    private void CarFlyState(float timedelta)
    {
        this.flyAngle = base.transform.eulerAngles.ClampAngle180();
        if (this.carState == CarState.Fly && this.flyAngle.x < 0f)
        {
            this.flyAngle.x = this.flyAngle.x + Mathf.Clamp(-this.flyAngle.x / 60f * 100f, 30f, 450f) * timedelta;
            this.flyAngle.x = Mathf.Clamp(this.flyAngle.x, -60f, 25f);
            base.transform.eulerAngles = this.flyAngle;
        }
        this.flyAngle.z = 0f;
        // With height snapping enabled, airborne pitch is capped at 5 degrees, and the roll set to
        // zero above is written here.
        if (this.carState == CarState.Fly && this.IsDriftOnRoadFace)
        {
            this.flyAngle.x = Mathf.Clamp(this.flyAngle.x, -60f, 5f);
            base.transform.eulerAngles = this.flyAngle;
        }
    }

    /// <summary>
    /// Sweeps angleTarget toward 0 (DriftLeft) or 90 (DriftRight) and builds the direction (sin a,
    /// -cos a) in x and z. Reaching the end switches directly to Move without SetState.
    /// </summary>
    private void RotateCurDir()
    {
        if (this.carState == CarState.DriftLeft)
        {
            this.angleTarget -= this.rotateSpeed * Time.deltaTime;
            if (this.angleTarget <= 0f)
            {
                this.angleTarget = 0f;
                this.carState = CarState.Move;
            }
            this.curMoveDir.z = (float)(-Math.Cos(Math.PI * this.angleTarget / 180.0));
            this.curMoveDir.x = (float)Math.Sin(Math.PI * this.angleTarget / 180.0);
        }
        if (this.carState == CarState.DriftRight)
        {
            this.angleTarget += this.rotateSpeed * Time.deltaTime;
            if (this.angleTarget >= 90f)
            {
                this.angleTarget = 90f;
                this.carState = CarState.Move;
            }
            this.curMoveDir.z = (float)(-Math.Cos(Math.PI * this.angleTarget / 180.0));
            this.curMoveDir.x = (float)Math.Sin(Math.PI * this.angleTarget / 180.0);
        }
    }

    /// <summary>
    /// Ends a DriftLeft once the direction's x is no longer positive, and a DriftRight once z is no
    /// longer negative. The caller ignores the returned flag.
    /// </summary>
    private bool EndDrift()
    {
        if (this.carState == CarState.DriftLeft)
        {
            if (this.curMoveDir.x > 0f)
            {
                return this.curMoveDir.x < 0.05f;
            }
            this.carState = CarState.Move;
        }
        if (this.carState == CarState.DriftRight)
        {
            if (this.curMoveDir.z < 0f)
            {
                return -this.curMoveDir.z < 0.05f;
            }
            this.carState = CarState.Move;
        }
        return true;
    }

    /// <summary>
    /// Finish is refused here and only set by Finish(). Leaving a drift kills the yaw tween before
    /// the new state's entry action runs.
    /// </summary>
    private void SetState(CarState carstate)
    {
        if (this.carState == carstate || carstate == CarState.Finish)
        {
            return;
        }
        if (this.carState == CarState.DriftLeft || this.carState == CarState.DriftRight)
        {
            this.StopCarTurn();
        }
        this.lastState = this.carState;
        this.carState = carstate;
        this.ApplyState();
    }

    private void ApplyState()
    {
        switch (this.carState)
        {
            case CarState.Invalid:
                this.TurnInvalidState();
                break;
            case CarState.Move:
                this.TurnMoveState();
                break;
            case CarState.DriftLeft:
                this.TurnDriftLeftState();
                break;
            case CarState.DriftRight:
                this.TurnDriftRightState();
                break;
            case CarState.Fly:
                this.TurnFlyState();
                break;
            case CarState.Die:
                this.TurnDieState();
                break;
            case CarState.Finish:
                this.TurnFinishState();
                break;
        }
    }

    private void TurnMoveState()
    {
        this.SureRotateY();
    }

    private void TurnDriftLeftState()
    {
        this.StartCarTurn(Vector3.right, Vector3.back);
    }

    private void TurnDriftRightState()
    {
        this.StartCarTurn(Vector3.back, Vector3.right);
    }

    private void TurnFlyState()
    {
        this.curMoveDir.y = 0f;
    }

    private void TurnDieState()
    {
        this.isCanMove = false;
    }

    private void TurnFinishState()
    {
        this.isCanMove = false;
    }

    private void TurnInvalidState()
    {
        this.curMoveSpeed = 0f;
    }

    /// <summary>
    /// Snaps yaw to the track heading (90 for +x, 180 for -z) the car faces most.
    /// </summary>
    private void SureRotateY()
    {
        Debug.Log("++++");
        float rightDot = Vector3.Dot(base.transform.forward, Vector3.right);
        float backDot = Vector3.Dot(base.transform.forward, Vector3.back);
        Vector3 eulerAngles = base.transform.eulerAngles;
        if (rightDot > backDot)
        {
            eulerAngles.y = 90f;
        }
        else
        {
            eulerAngles.y = 180f;
        }
        Debug.Log(rightDot + "-" + backDot);
        base.transform.eulerAngles = eulerAngles;
    }

    /// <summary>
    /// Zeroing velocity keeps the rigidbody from adding its own motion to the translation. In Fly
    /// and Finish the car is left to physics and tweens.
    /// </summary>
    private void UpdateSpeed()
    {
        if (this.isCanMove)
        {
            float step = this.curMoveSpeed * Time.deltaTime;
            if (this.carState != CarState.Fly && this.carState != CarState.Finish)
            {
                // Scaling by 1/cos(pitch) lengthens the step along a tilted forward. At 30
                // degrees, a step of 1 becomes about 1.155.
                step /= Mathf.Cos(Mathf.PI * base.transform.eulerAngles.x / 180f);
                this.rigid.velocity = Vector3.zero;
                base.transform.Translate(this.curMoveDir * step, Space.World);
            }
        }
    }

    /// <summary>
    /// Limits pitch to -85..40 and roll to -45..45 by rotating back the excess. Example: a pitch of
    /// 50 rotates by -10.
    /// </summary>
    private void SureRotation()
    {
        Vector3 angles = base.transform.eulerAngles.ClampAngle180();
        float pitchFix = 0f;
        float rollFix = 0f;
        if (angles.x > 40f)
        {
            pitchFix = 40f - angles.x;
        }
        else if (angles.x < -85f)
        {
            pitchFix = -85f - angles.x;
        }
        if (angles.z > 45f)
        {
            rollFix = 45f - angles.z;
        }
        else if (angles.z < -45f)
        {
            rollFix = -45f - angles.z;
        }
        if (pitchFix != 0f || rollFix != 0f)
        {
            base.transform.Rotate(pitchFix, 0f, rollFix);
        }
    }

    private void StartWheels()
    {
        for (int i = 0; i < this.carWheels.Length; i++)
        {
            this.carWheels[i].StartTurn();
        }
    }

    private void StopWheels()
    {
        for (int i = 0; i < this.carWheels.Length; i++)
        {
            this.carWheels[i].StopTurn();
        }
    }

    private void UpdateWheelSpeed(float speed)
    {
        for (int i = 0; i < this.carWheels.Length; i++)
        {
            this.carWheels[i].UpdateSpeed(speed);
        }
    }

    /// <summary>
    /// Tweens a copy of the yaw to the target heading with an OutBack overshoot of 1.7 over
    /// turnTime. It writes the yaw and zero roll on each update unless the car has finished. If the
    /// car already faces the target, no tween starts.
    /// </summary>
    private void StartCarTurn(Vector3 fromDir, Vector3 targetDir)
    {
        this.StopCarTurn();
        float yaw = base.transform.eulerAngles.y;
        if (yaw == targetDir.ForwardToAngle().y)
        {
            return;
        }
        this.turnTweener = DOTween.To(() => yaw, delegate (float v)
        {
            yaw = v;
        }, targetDir.ForwardToAngle().y, this.turnTime).SetEase(DG.Tweening.Ease.OutBack, 1.7f).OnUpdate(delegate ()
        {
            if (this.carState != CarState.Finish)
            {
                Vector3 eulerAngles = base.transform.eulerAngles;
                eulerAngles.y = yaw;
                eulerAngles.z = 0f;
                base.transform.eulerAngles = eulerAngles;
            }
        });
    }

    private void StopCarTurn()
    {
        if (this.turnTweener != null)
        {
            // Kill(false) stops the tween without jumping to its end value.
            this.turnTweener.Kill(false);
        }
    }

    /// <summary>
    /// When the last touching collider is left, the car becomes airborne. Its velocity is set to
    /// forward times the current speed, so physics carries the jump.
    /// </summary>
    private void OnCollisionExit(Collision collision)
    {
        this.roadNum--;
        if (this.roadNum <= 0)
        {
            this.roadNum = 0;
            this.StopCarTurn();
            if (this.carState != CarState.Die && !this.isFinish)
            {
                this.SetState(CarState.Fly);
                this.lastLeavePos = base.transform.position;
            }
            this.curMoveDir.y = 0f;
            this.rigid.velocity = Vector3.down * 0f + base.transform.forward * curMoveSpeed; 
            this.StopTrail();
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        TimerManager.Destroy("CheckDie");
        this.IsOnRoadFly = true;
        // On the first contact after being airborne, the car enters the drift matching the heading
        // it is heading for: 180 means DriftLeft.
        if (this.roadNum <= 0)
        {
            this.curMoveDir = base.transform.forward;
            this.StopCarTurn();
            if (this.stateTargetAngle == 180f)
            {
                this.SetState(CarState.DriftLeft);
            }
            else
            {
                this.SetState(CarState.DriftRight);
            }
            this.PlayTrail();
        }
        this.roadNum++;
        this.rigid.velocity = Vector3.zero;
        // Extends the grace before death to 2 s after any contact.
        this.dieWaitTime = 2f;
        if (collision.gameObject.GetComponent<EndPoint>() != null)
        {
            this.Finish();
        }
    }

    /// <summary>
    /// In Infinite mode, adds 50 × coinSpeed per coin and 1 per diamond. The coin event is sent for
    /// every trigger in that mode.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("赛车触发器：" + other.gameObject.name);
        if (this.gameModel == GameModel.Infinite)
        {
            if (other.gameObject.GetComponent<CoinInScene>() != null)
            {
                SoundControl.Instance.PlaySound("CoinGet", 1f);
                other.gameObject.GetComponent<CoinInScene>().Eat();
                EndLessMapCreater.Instance.getCoin += 50m * GameData.Instance.coinSpeed;
            }
            if (other.gameObject.GetComponent<DiamondInScene>() != null)
            {
                SoundControl.Instance.PlaySound("DiamondGet", 1f);
                other.gameObject.GetComponent<DiamondInScene>().Eat();
                EndLessMapCreater.Instance.getDiamond += 1;

            }
            CarGameController.EventDispatcher.DispatchEvent<double>("event_updatecoin", GameData.Instance.coinNum);
        }
    }

    /// <summary>
    /// Returns true once no Road-layer surface has been under the car for dieWaitTime. It is called
    /// once per physics step, and each call over road resets the countdown to 1.5.
    /// </summary>
    public bool JudgeDie()
    {
        Vector3 rayOrigin = new Vector3(base.transform.position.x, base.transform.position.y + 1f, base.transform.position.z);
        RaycastHit raycastHit;
        if (Physics.Raycast(new Ray(rayOrigin, Vector3.down), out raycastHit, 500f, LayerMask.GetMask("Road")))
        {
            this.dieWaitTime = 1.5f;
            if (this.carState == CarState.Move)
            {
                this.IsOnRoadFly = true;
            }
            return false;
        }
        this.dieWaitTime -= Time.deltaTime;
        if (this.dieWaitTime <= 0f)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Runs at most once per life because of isDie. Deactivating the object stops further updates
    /// and calls OnDisable before the map is told to continue.
    /// </summary>
    public void CheckDie()
    {
        if (!this.isDie && !this.isFinish && JudgeDie())
        {
            this.SetState(CarState.Die);
            this.isStart = false;
            this.isDie = true;
            Debug.Log("失败，死亡");
            SoundControl.Instance.StopBG();
            for (int i = 0; i < this.trails.Length; i++)
            {
                this.trails[i].time = 0f;
                this.trails[i].enabled = false;
            }
            base.gameObject.SetActive(false);
            if (mapCreater != null)
                this.mapCreater.MultiAIContinue(this);

        }
    }

    /// <summary>
    /// Sets Finish directly, since SetState ignores that state.
    /// </summary>
    public void Finish()
    {
        if (!this.isFinish)
        {
            this.isStart = false;
            this.isFinish = true;
            this.isCanMove = false;
            this.carState = CarState.Finish;
            this.FinishAnim();
        }
    }

    /// <summary>
    /// Slides 7 to 10 units along the finishing straight (-z when finishAngle is 180, otherwise +x)
    /// over 1 s, while turning yaw to finishAngle + 180 over 0.5 s.
    /// </summary>
    private void FinishAnim()
    {
        Vector3 slide;
        if (this.finishAngle == 180f)
        {
            slide = Vector3.back * UnityEngine.Random.Range(7f, 10f);
        }
        else
        {
            slide = Vector3.right * UnityEngine.Random.Range(7f, 10f);
        }
        Debug.Log("车角度：" + base.transform.eulerAngles.y + "终点角度：" + this.finishAngle);
        base.transform.DORotate(new Vector3(base.transform.eulerAngles.x, this.finishAngle + 180f, base.transform.eulerAngles.z), 0.5f, RotateMode.Fast).SetEase(DG.Tweening.Ease.OutBack);
        base.transform.DOMove(base.transform.position + slide, 1f, false).OnComplete(delegate ()
        {
            this.rigid.velocity = Vector3.zero;
            this.StopWheels();
            for (int i = 0; i < this.trails.Length; i++)
            {
                this.trails[i].time = 0f;
            }
        });
    }

    private void OnDisable()
    {
        // Clears the contact count, so a reactivated car starts with none counted.
        this.roadNum = 0;
    }

    #region 车灯
    public void InitLight()
    {
        // Expects child 0 to contain a CarLight object with Front1 and Front2 anchors.
        Transform lightCarParent = this.transform.GetChild(0).Find("CarLight");
        if (this.light1 != null)
        {
            // Existing lights are destroyed first, so repeated calls do not stack copies.
            DestroyImmediate(this.light1.gameObject);
        }
        if (this.light2 != null)
        {
            DestroyImmediate(this.light2.gameObject);
        }
        frontLight1Parent = lightCarParent.Find("Front1");
        frontLight2Parent = lightCarParent.Find("Front2");

        this.light1 = GameObject.Instantiate<GameObject>(this.lightPrefab, this.frontLight1Parent, false).transform;
        this.light2 = GameObject.Instantiate<GameObject>(this.lightPrefab, this.frontLight2Parent, false).transform;
        // Lights are created at the front anchors and then moved to CarLight's parent.
        this.light1.SetParent(lightCarParent.parent);
        this.light2.SetParent(lightCarParent.parent);

        this.light1.gameObject.SetActive(false);
        this.light2.gameObject.SetActive(false);
    }

    /// <summary>
    /// The int tween from 0 to 1 only serves as a 1-second delay before the lights switch. Only
    /// light1 is checked before both are touched.
    /// </summary>
    public void SetLightStateByAnim(bool lightstate)
    {
        int tempInt = 0;
        DOTween.To(
            () => tempInt,
            x => tempInt = x,
            1,
            1f).OnComplete(() =>
            {
                if (light1 != null)
                {
                    this.light1.gameObject.SetActive(lightstate);
                    this.light2.gameObject.SetActive(lightstate);
                }
            });
    }

    public void SetLightStateNoAnim(bool lightstate)
    {
        if (this.light1 != null)
        {
            this.light1.gameObject.SetActive(lightstate);
            this.light2.gameObject.SetActive(lightstate);
        }
    }
    #endregion
}

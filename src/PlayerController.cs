/*
 * Moves the player along a spline track and through short flights, switching between road, flight
 * and an idle mode. On the road the object is a child of rotationCenter, driven by the
 * SplineFollower parentFollower. Horizontal drags tilt its motion.rotationOffset.z, and a tilt
 * past toFlyAngle calls StartFlying, which detaches the player and hands movement to the Rigidbody
 * with yaw steering and a growing fall speed. After balanceFlyTime, staying in a Road trigger
 * calls AttachToRoad to return to the track. Trigger handlers deal with the finish line, the pool,
 * stones, props and death zones, and several coroutines change followSpeed for a while. SetSkin
 * must run before Go, because the animator and planer it caches are used on every road frame.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Dreamteck.Splines;
using System.Collections;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Counts entries into Finish_Water triggers; once it reaches the number parsed from
    /// gameSucced, TJADHelp.ShowNormal is called, with an extra minimum of 2 for the channel tested
    /// below.
    /// </summary>
    private int Time4399;

    /// <summary>
    /// ROAD follows the spline and tilts with drags. FLY drives the Rigidbody and steers by yaw.
    /// NONE makes Update ignore everything after the debug keys.
    /// </summary>
    public enum CONTROLMODE { ROAD = 0, FLY, NONE }
    public static PlayerController _Instance;

    #region 可调节参数





    [Header(" 滑道基础速度 ")]
    public float roadSpeed = 12f;
    public float WaterSpeed = 13f;

    [Header(" 飞行基础速度 ")]
    public float flySpeed = 10f;

    [Header(" 下落起始速度 ")]
    public float fallingSpeed = -1f;

    [Header(" 下落加速度 ")]
    public float fallingSpeedIncreaseCoef = 0.03f;

    [Header(" 平行飞行时间 ")]
    public float balanceFlyTime = 1f;

    [Header(" 跳入水池速度 ")]
    public float waterJumpVelocity = 5f;

    [Header(" 滑道拖尾角度 ")]
    public float bubbleAngle = 32;

    [Header(" 飞出滑道角度 ")]
    public float toFlyAngle = 60;

    [Header(" 滑道检测范围 ")]
    public float roadTestRange = 0.7f;

    [Header(" 冲刺特写时间缩放 ")]
    public float jumpTimeScale = 0.5f;
    #endregion

    /// <summary>
    /// Set false for 0.1 s after each landing, which blocks ManageRotationControl and so blocks an
    /// immediate relaunch.
    /// </summary>
    private bool canFly = true;
    private CONTROLMODE controlMode;

    public GameController gameController;

    public Transform rotationCenter;
    public SplineProjector projector;

    //供playerController赋值
    [HideInInspector]
    public SplineFollower parentFollower;

    public float maxAngle;///滑道左右运动最大角度

    #region 滑动控制参数
    /// <summary>
    /// Degrees of tilt or yaw per full screen width of drag; road drags are also scaled by 1.8.
    /// </summary>
    public float moveSpeedCoef;

    private Vector3 slidePressedPos;
    private Vector3 slideReleasedPos;

    private float pressedRot;
    #endregion

    #region 飞行控制参数
    public float flyingRotationCoef;

    private float flyingPressedRot;
    #endregion

    [Header(" 滑道拖尾特效 ")]
    [Header(" 结算彩带特效 ")]
    public ParticleSystem confettiParticles;


    [Header(" 水池冲刺特效 ")]
    public GameObject SpeedAdd;

    private float initialFallingSpeed;

    private Animator animator;
    private Rigidbody rig;
    private Vector3 initialLocalPos;

    private double initialPercent;

    [HideInInspector]
    public bool IsStart;

    public bool isFinish;

    /// <summary>
    /// While true, the road tilt eases back toward 0 each frame.
    /// </summary>
    private bool isRelease;
    /// <summary>
    /// False for the first balanceFlyTime seconds of a flight; meanwhile the player flies level and
    /// Road triggers are ignored.
    /// </summary>
    private bool canCheckRoad;

    void Awake()
    {
        _Instance = this;
        rig = GetComponent<Rigidbody>();
        initialLocalPos = transform.localPosition;
    }

    /// <summary>
    /// These assignments replace whatever the inspector holds for the five fields.
    /// initialFallingSpeed keeps the starting fall speed so each landing or revive can restore it.
    /// </summary>
    void Start()
    {
        roadSpeed = 12f;
        WaterSpeed = 13f;
        fallingSpeed = 2;
        fallingSpeedIncreaseCoef = 0.01f;
        balanceFlyTime = 1;
        initialFallingSpeed = fallingSpeed;
    }

    void Update()
    {
        // These keys are read before the mode checks, so they work in every mode.
        if (Input.GetKeyDown(KeyCode.F))
        {
            parentFollower.SetPercent(0.92f);
        }
        if (Input.GetKeyDown(KeyCode.W))
        {
            StartFlying();
        }

        if (controlMode == CONTROLMODE.NONE)
        {
            return;
        }
        
        // canInput only becomes true in Go, so nothing moves before the run starts.
        if (!canInput)
        {
            return;
        }
        // While a knock or prop coroutine owns followSpeed, the tilt-based speed is not applied,
        // so the coroutine's value is not overwritten.
        if (controlMode == CONTROLMODE.ROAD && IsStart && !beForwardOrBackKnock && !IsSpeedAddState)
        {
            // With bubbleAngle 32, a tilt of 40 degrees gives roadSpeed 12, and a tilt of 10 gives
            // WaterSpeed 13.
            if (Mathf.Abs(parentFollower.motion.rotationOffset.z) > bubbleAngle)
            {
                parentFollower.followSpeed = roadSpeed;
            }
            else {
                parentFollower.followSpeed = WaterSpeed;
            }
        }

        // NONE has already returned, so this branch only runs in ROAD mode.
        if (controlMode != CONTROLMODE.FLY)
        {
            if (canFly)
            {
                ManageRotationControl();
            }
        }
        else
        {
            ManageFlying();

            // Level flight first, then a falling flight once canCheckRoad turns true.
            if (canCheckRoad)
            {
                ManageSpeed();
            }
            else {
                ManageSpeedUp();
            }
        }
    }

    GameObject crown;

    /// <summary>
    /// The first child of "Skin" is replaced with the new model. The crown object is found as
    /// Character_Pelvis under the model's first child, or else taken from CrownShow, and hidden.
    /// </summary>
    public void SetSkin(GameObject skin)
    {
        skinParent = transform.Find("Skin");
        planer = transform.Find("Planer");
        //如果有，则销毁旧的角色
        if (skinParent.childCount > 0)
        {
            Destroy(skinParent.GetChild(0).gameObject);
        }

        //实例化角色模型
        GameObject newSkin = Instantiate(skin, skinParent);

        animator = newSkin.GetComponent<Animator>();

        if (animator.transform.GetChild(0).Find("Character_Pelvis") != null)
        {
            crown = animator.transform.GetChild(0).Find("Character_Pelvis").gameObject;
        }
        else {
            crown = animator.transform.GetComponent<CrownShow>().Crown;
        }
        crown.SetActive(false);
    }

    public void SetPlayerControlMode(CONTROLMODE setControlMode)
    {
        controlMode = setControlMode;
        // Stops tweens still running on this transform, such as the landing rotation.
        transform.DOKill();
    }

    /// <summary>
    /// canBuffStart starts the 3-second boost and clears the flag on GameController, so the boost
    /// is used once. The Rigidbody stays kinematic because the follower moves the player. The drag
    /// start is reset so the first swipe measures from the current pointer.
    /// </summary>
    public void Go(bool canBuffStart)
    {
        if (canBuffStart)
        {
            StartCoroutine("PropAddSpeed");
            GameController.Instance.CanBuffStart = false;
        }
        rig.isKinematic = true;
        rig.useGravity = false;
        parentFollower.autoFollow = true;
        canInput = true;

        slidePressedPos = GetCorrectedMousePosition();
        slideReleasedPos = GetCorrectedMousePosition();
        pressedRot = parentFollower.motion.rotationOffset.z;
        animator.Play("wait");
    }

    void ManageSpeed()
    {
        //飞行用射线检测检测碰撞
        Vector3 velocity = transform.forward * flySpeed;
        // Fall speed starts at 2 and grows by 0.01 each Update, so after 100 frames the player
        // sinks at 3 units per second; the growth is per frame, not per second.
        velocity.y = -fallingSpeed;
        rig.velocity = velocity;
    }

    void ManageSpeedUp()
    {
        Vector3 velocity = transform.forward * flySpeed;
        rig.velocity = velocity;
    }

    private Transform skinParent;
    private Transform planer;

    void ManageRotationControl()
    {
        // At followSpeed 12 the animation plays at 1.5 times normal speed.
        animator.speed = parentFollower.followSpeed / 8f;
        if (Input.GetMouseButtonDown(0))
        {
            isRelease = false;
            slidePressedPos = GetCorrectedMousePosition();
            slideReleasedPos = GetCorrectedMousePosition();
            //上一个按下的角色旋转角度
            pressedRot = parentFollower.motion.rotationOffset.z;
        }
        else if (Input.GetMouseButton(0))
        {
            //记录当前位置
            slideReleasedPos = GetCorrectedMousePosition();

            //计算位移
            float possX = (slideReleasedPos.x - slidePressedPos.x) * 1.8f;

            Vector3 oldOffset = parentFollower.motion.rotationOffset;
            //按照滑动的位移来计算得出新的角色角度
            float newOffset = pressedRot + possX * moveSpeedCoef / Screen.width;
            //使用Lerp计算得出最终的角度
            oldOffset.z = Mathf.Lerp(oldOffset.z, newOffset, 0.7f);
            //控制角度
            oldOffset.z = Mathf.Clamp(oldOffset.z, -maxAngle, maxAngle);

            //如果够大就计算飞行
            if ((Mathf.Abs(oldOffset.z) > toFlyAngle))
            {
                StartFlying();
            }
            else
            {
                animator.Play("wait");
            }

            parentFollower.motion.rotationOffset = oldOffset;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            isRelease = true;
        }

        if (isRelease)
        {
            Vector3 releaseOffset = parentFollower.motion.rotationOffset;
            // A tilt of 50 becomes 48 after one frame; at 0.96 per frame it halves in about 17
            // frames.
            releaseOffset.z = Mathf.Lerp(releaseOffset.z, 0f, 0.04f);
            parentFollower.motion.rotationOffset = releaseOffset;
        }
    }

    /// <summary>
    /// Saves the revive point before detaching, so ReviveAttachToRoad can put the follower back
    /// where the flight began.
    /// </summary>
    void StartFlying()
    {
        GameController.Instance.Vibrate();
        OpenPlaner();


        //需要相机转
        CameraCtrl.Instance.RunToFly();


        RecordFlyPositon();

        SpeedAdd.SetActive(false);
        animator.Play("fly");
        animator.speed = 1f;
        controlMode = CONTROLMODE.FLY;
        if (rig != null)
        {
            rig.transform.DOBlendableLocalMoveBy(Vector3.up * 1f, 1f).SetEase(Ease.OutExpo);
        }

        //清除角色旋转角度
        parentFollower.motion.rotationOffset = Vector3.zero;

        // SetParent(null) keeps the world pose, so the local angles read below are now world
        // angles; only the yaw is kept, which levels the player.
        transform.SetParent(null);

        //设置碰撞和地心引力
        if (rig != null)
        {
            rig.isKinematic = false;
            rig.useGravity = false;
        }

        //初始位置,朝向正前方
        Vector3 roation = Vector3.zero;
        roation.y = transform.localEulerAngles.y;
        transform.localEulerAngles = roation;

        canCheckRoad = false;
        // balanceFlyTime is passed as the coroutine's argument, starting the level-flight window.
        StartCoroutine("CanCheckRoadCoroutine", balanceFlyTime);

        TGAnalyzeEventHelp.AnalyzeEvent("fly");

        //作为飞行的滑动记录
        slidePressedPos = GetCorrectedMousePosition();
        slideReleasedPos = GetCorrectedMousePosition();
        // The yaw at launch is the base that ManageFlying's drag offsets are added to.
        flyingPressedRot = transform.localEulerAngles.y;
    }

    void ManageFlying()
    {
        fallingSpeed += fallingSpeedIncreaseCoef;

        //跟踪鼠标按下的时候
        if (Input.GetMouseButtonDown(0))
        {
            slidePressedPos = GetCorrectedMousePosition();
            slideReleasedPos = GetCorrectedMousePosition();
            flyingPressedRot = transform.localEulerAngles.y;
        }
        else if (Input.GetMouseButton(0))
        {
            slideReleasedPos = GetCorrectedMousePosition();

            //左右偏移
            float possX = (slideReleasedPos.x - slidePressedPos.x) * 1f;
            //角色需要偏移的角度
            Vector3 oldOffset = transform.localEulerAngles;
            //计算得出角色需要偏移的角度
            float newOffset = possX * moveSpeedCoef / Screen.width;
            //赋值给角色的转向
            oldOffset.y = newOffset + flyingPressedRot;
            //偏移
            transform.localEulerAngles = oldOffset;
        }
    }


    /// <summary>
    /// Landing returns the player to the spline point nearest its position. The tilt is set from
    /// the angle between straight down from the follower and the player's offset. It is capped at
    /// toFlyAngle - 1 so the tilt check does not relaunch at once.
    /// </summary>
    void AttachToRoad()
    {
        //震动一下
        GameController.Instance.Vibrate();
        ClosePlaner(false);
        animator.Play("wait");
        canFly = false;
        StartCoroutine("CanFlyCoroutine");
        rig.isKinematic = true;

        //当前位置
        Vector3 initialPos = transform.position;

        //滑道设置成当前for条目
        parentFollower.SetPercent(projector.result.percent);

        //变回滑道父节点的child
        transform.SetParent(rotationCenter);
        //计算飞机的偏移角度
        Vector3 parentPos = parentFollower.transform.position;
        Vector3 parentBack = parentPos + Vector3.down;
        // Example: follower facing +z and player offset (1, -1, 0). The angle to straight down is
        // 45, and the cross product's y is +1, so the tilt is +45. On the opposite side the y is
        // negative and the tilt becomes -45.
        Vector3 initialBack = initialPos - parentPos;
        Vector3 parentVecBack = parentBack - parentPos;
        float initialAngle = Mathf.Min(toFlyAngle - 1, Vector3.Angle(initialBack, parentVecBack));
        //偏移方向
        if (Vector3.Cross(parentFollower.transform.forward, initialBack).y < 0)
        {
            initialAngle *= -1;
        }
        parentFollower.motion.rotationOffset = Vector3.forward * initialAngle;
        //下落速度设回原值
        fallingSpeed = initialFallingSpeed;

        //同时设置触摸参数
        isRelease = true;
        //角色状态改回道路
        controlMode = CONTROLMODE.ROAD;
        // Restores the local offset recorded in Awake, so the player sits at its usual spot under
        // rotationCenter.
        transform.localPosition = initialLocalPos;
        transform.DOLocalRotate(Vector3.zero, 0.5f);

        slidePressedPos = GetCorrectedMousePosition();
        slideReleasedPos = GetCorrectedMousePosition();
        pressedRot = parentFollower.motion.rotationOffset.z;

        CameraCtrl.Instance.FlyToRun();
    }

    /// <summary>
    /// Unlike AttachToRoad, this returns to the spline percent saved at launch with zero tilt,
    /// snaps rotation instead of tweening, and hides the glider at once.
    /// </summary>
    public void ReviveAttachToRoad()
    {
        CameraCtrl.Instance.FlyToRun();
        //震动一下
        GameController.Instance.Vibrate();
        ClosePlaner(true);
        animator.Play("wait");

        controlMode = CONTROLMODE.ROAD;
        canFly = false;
        StartCoroutine("CanFlyCoroutine");
        rig.isKinematic = true;

        //滑道设置成当前for条目
        parentFollower.SetPercent(GameController.Instance.Progress);

        //清理参数
        parentFollower.motion.rotationOffset = Vector3.zero;

        transform.DOKill();
        transform.SetParent(rotationCenter);
        transform.localPosition = initialLocalPos;
        transform.localEulerAngles = Vector3.zero;
        fallingSpeed = initialFallingSpeed;
    }

    /// <summary>
    /// 获取修正后的鼠标坐标
    /// </summary>
    /// <returns></returns>
    Vector3 GetCorrectedMousePosition()
    {
        // Puts the origin at the screen centre; the drag code only uses differences in x.
        return new Vector3(Input.mousePosition.x - Screen.width / 2, Input.mousePosition.y - Screen.height / 2, Input.mousePosition.z);
    }

    /// <summary>
    /// 可撞滑道
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    IEnumerator CanCheckRoadCoroutine(float time)
    {
        canCheckRoad = false;
        yield return new WaitForSeconds(time);
        canCheckRoad = true;
    }

    /// <summary>
    /// 延时起飞
    /// </summary>
    /// <returns></returns>
    IEnumerator CanFlyCoroutine()
    {
        yield return new WaitForSeconds(0.1f);
        canFly = true;
    }

    /// <summary>
    /// 跳入水池
    /// </summary>
    public void JumpInWater(bool isFinishLine = true)
    {
        // Slows time to jumpTimeScale and launches with (forward + 1.5 up) * waterJumpVelocity.
        // Facing +z with speed 5, that is (0, 7.5, 5). The Character layer's self-collision is
        // turned off for all objects on it.
        GameController.Instance.istart = false;

        CameraCtrl.Instance.RunToCloseUp();

        animator.Play("flySwim");
        animator.speed = 1;
        Time.timeScale = jumpTimeScale;
        controlMode = CONTROLMODE.NONE;
        transform.SetParent(null);

        //设置碰撞和地心引力
        rig.isKinematic = false;
        rig.useGravity = true;
        rig.drag = 0.5f;

        rig.velocity = (transform.forward + Vector3.up * 1.5f) * waterJumpVelocity;

        //忽略角色之间碰撞
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Character"), LayerMask.NameToLayer("Character"), true);

    }

    /// <summary>
    /// Lets the pool branch skip its own finish setup when the finish line trigger already ran it.
    /// </summary>
    private bool passFinishLine;
    void OnTriggerEnter(Collider other)
    {
        var tag = other.gameObject.tag;

        //过终点线
        if (tag == "Finish_Line")
        {
            passFinishLine = true;
            SoundManger.Instance.PlaySound("finish");
            JumpInWater(true);

            confettiParticles.Play();

            SpeedAdd.SetActive(false);

            GameController.gameState = GameController.GameState.LEVELCOMPLETE;
        }
        else if (tag == "Finish_Water")
        {
            Time4399++;
            // int.Parse throws if gameSucced is not numeric text. With a value of 3, the call
            // starts on the third pool entry.
            if (Time4399 >= int.Parse(GameData.Instance.waterParkMessage.gameSucced))
            {
                if (TJApp.channel == "4399")
                {
                    if (Time4399 >= 2)
                    {
                        TJADHelp.ShowNormal();
                    }
                }
                else
                {
                    TJADHelp.ShowNormal();
                }
            }

            GameController.Instance.Vibrate();

            if (!passFinishLine)
            {
                passFinishLine = true;
                GameController.Instance.istart = false;

                //由于水池自身会补一次碰撞伤害，故在此先赋值，再清理
                animator.speed = 1;
                controlMode = CONTROLMODE.NONE;
                parentFollower.autoFollow = false;

                transform.SetParent(null);

                //设置碰撞和地心引力
                rig.isKinematic = true;
                rig.drag = 0.5f;


                //忽略角色之间碰撞
                Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Character"), LayerMask.NameToLayer("Character"), true);


                confettiParticles.Play();

                SpeedAdd.SetActive(false);

                GameController.gameState = GameController.GameState.LEVELCOMPLETE;
            }

            gameController.SetLevelComplete();
            // Keeps only vertical velocity and disables gravity; the DOMoveY tween below then sets
            // the height.
            rig.velocity = new Vector3(0, rig.velocity.y, 0);
            rig.useGravity = false;
            SoundManger.Instance.PlaySound("victory");
            CameraCtrl.Instance.CloseUpToPool();

            ClosePlaner();
            // Tweens timeScale linearly from its current value, for example 0.5 after the jump,
            // back to 1 over one tween second.
            float oldScale = Time.timeScale;
            DOTween.To(() =>
            {
                return oldScale;
            }, (x) =>
            {
                oldScale = x;
            }, 1, 1).SetEase(Ease.Linear).OnUpdate(() =>
            {
                Time.timeScale = oldScale;
            });

            //记录进入水池画面
            float posY = other.transform.GetChild(0).position.y;

            transform.DOMoveY(posY, 1.2f).SetDelay(0.15f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                if (rig != null)
                {
                    rig.velocity = Vector3.zero;
                    rig.useGravity = false;
                }
            }).OnStart(() =>
            {
                animator.Play("swim");
                animator.speed = 1;
                Vector3 pos = transform.position;
                // On start the player snaps 10% of the way toward 0.6 below that height, then the
                // OutBack ease overshoots and settles.
                pos.y = Mathf.Lerp(pos.y, posY - 0.6f, 0.1f);
                transform.position = pos;
                transform.localEulerAngles = Vector3.zero;
            });
        }
        //碰撞石头
        if (tag == "Stone")
        {
            GameController.Instance.Vibrate();
            other.gameObject.GetComponent<StoneBroken>().PlayAni();
            //道具冲刺判定
            if (!IsSpeedAddState)
            {
                //冲撞速度减慢之前数值
                StartCoroutine(StoneCutSpeed());
            }
        }
        //碰撞能量棒
        if (tag == "Prop")
        {
            GameController.Instance.Vibrate();
            StartCoroutine(PropAddSpeed());
        }
        //碰撞死亡区域
        if (tag.Contains("Death_") && controlMode != CONTROLMODE.NONE)
        {
            ClosePlaner();
            GameController.Instance.Vibrate();
            if (tag == "Death_Sea")
            {
                // In the sea the player floats 0.15 above the trigger's origin; other death zones
                // only play the stand animation.
                float waterSurface = other.transform.position.y;

                transform.DOMoveY(waterSurface + 0.15f, 1.2f).SetDelay(0.15f).SetEase(Ease.OutBack).OnComplete(() =>
                {
                    if (rig != null)
                    {
                        rig.velocity = Vector3.zero;
                        rig.useGravity = false;
                    }
                }).OnStart(() =>
                {
                    animator.Play("swim");
                    animator.speed = 1;
                    Vector3 pos = transform.position;
                    pos.y = Mathf.Lerp(pos.y, waterSurface - 0.35f, 0.1f);
                    transform.position = pos;
                    transform.localEulerAngles = Vector3.zero;
                });

            }
            else {
                animator.Play("stand");
                animator.speed = 1;
            }

            //掉崖或者掉海
            if (GameController.Instance.CanRevive)
            {
                gameController.SetGameRevive();
                rig.velocity = Vector3.zero;
                controlMode = CONTROLMODE.NONE;
            }
            else
            {
                GameController.Instance.ReveiveCount = 1;

                controlMode = CONTROLMODE.NONE;
                rig.velocity = Vector3.zero;
                gameController.SetGameover();
            }
        }
    }

    /// <summary>
    /// Stay is used instead of Enter, so a road the player already overlaps when the level-flight
    /// window ends still lands it.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (controlMode == CONTROLMODE.FLY && canCheckRoad)
        {
            //碰撞到滑道
            if (other.gameObject.tag == "Road")
            {
                AttachToRoad();
            }
        }
    }

    /// <summary>
    /// Holds followSpeed at 18 for 3 seconds. beForwardOrBackKnock stops Update from resetting it,
    /// and afterwards Update picks the speed from the tilt again.
    /// </summary>
    IEnumerator PropAddSpeed()
    {
        //道具状态标记
        IsSpeedAddState = true;
        //应用速度
        SpeedAdd.SetActive(true);
        parentFollower.followSpeed = 18;
        beForwardOrBackKnock = true;

        //待速度加完后
        yield return new WaitForSeconds(3f);
        SpeedAdd.SetActive(false);
        //恢复正常状态
        beForwardOrBackKnock = false;
        IsSpeedAddState = false;
    }

    /// <summary>
    /// Drops followSpeed to 6 for one second, unless a prop boost is active.
    /// </summary>
    IEnumerator StoneCutSpeed()
    {
        //道具状态标记
        if (!IsSpeedAddState)
        {
            //应用减速
            parentFollower.followSpeed = 6f;
            beForwardOrBackKnock = true;

            //待速度回复后
            yield return new WaitForSeconds(1f);
            //恢复正常状态
            beForwardOrBackKnock = false;
        }
    }
    [Header(" PlayerKnock ")]
    public bool canInput;
    public bool beLeftOrRightKnock;
    public bool beForwardOrBackKnock;
    [HideInInspector]
    public bool IsSpeedAddState;

    /// <summary>
    /// Add chooses the recovery that ramps speed up from 10; otherwise the one that decays from 15.
    /// </summary>
    public void Knock(bool Add, AIController ai)
    {
        if (Add)
        {
            StartCoroutine(KnockSpeedAdd(ai));
        }
        else
        {
            StartCoroutine(KnockSpeedCut(ai));
        }
    }

    /// <summary>
    /// 15 drops by 0.5 every 0.13 s until it is below 12: seven steps to 11.5, about 0.9 s. The
    /// boost effect hides at the fourth step, at 13.
    /// </summary>
    IEnumerator KnockSpeedCut(AIController CurrentAI)
    {
        beForwardOrBackKnock = true;
        parentFollower.followSpeed = 15;
        while (parentFollower.followSpeed >= 12)
        {
            parentFollower.followSpeed -= 0.5f;
            if (parentFollower.followSpeed < 13.5)
            {
                SpeedAdd.SetActive(false);
            }
            yield return new WaitForSeconds(0.13f);
        }
        beForwardOrBackKnock = false;
    }

    /// <summary>
    /// With roadSpeed 12, the speed climbs 10, 10.5, 11, 11.5, 12 in four steps, about 0.8 s.
    /// </summary>
    IEnumerator KnockSpeedAdd(AIController CurrentAI)
    {
        beForwardOrBackKnock = true;

        parentFollower.followSpeed = 10;
        while (parentFollower.followSpeed < roadSpeed)
        {
            parentFollower.followSpeed += 0.5f;
            yield return new WaitForSeconds(0.2f);
        }

        beForwardOrBackKnock = false;
    }


    public void Reset()
    {
    }

    void RecordFlyPositon()
    {
        // The spline percent of GameController's first follower becomes the revive point.
        GameController.Instance.Progress = GameController.Instance.followers[0].result.percent;
    }

    /// <summary>
    /// Kills running glider tweens, then grows it from 0 to 0.4 after a 0.2 s delay.
    /// </summary>
    void OpenPlaner()
    {
        planer.DOKill();
        planer.localScale = Vector3.zero;
        planer.DOScale(0.4f, 0.5f).SetDelay(0.2f).SetEase(Ease.OutBack);
    }
    /// <summary>
    /// useAni false hides the glider at once, as a landing does; otherwise it shrinks over 0.3 s.
    /// </summary>
    void ClosePlaner(bool useAni = true)
    {
        planer.DOKill();
        if (useAni)
        {
            planer.DOScale(0f, 0.3f).SetDelay(0.1f).SetEase(Ease.OutCubic);
        }
        else
        {
            planer.localScale = Vector3.zero;
        }
    }
}

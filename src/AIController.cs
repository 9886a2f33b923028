/*
 * Drives one AI racer along a Dreamteck spline: Start parents the racer under its SplineFollower,
 * and each frame Update clamps and adjusts follower.followSpeed and, while following, calls Follow
 * to set cruising speed and now and then start RotateCoroutine, which swings the lane offset
 * (motion.rotationOffset.z). The knock, prop, stone, boost, explode and flying coroutines take
 * over speed; all but boost and explode do it by setting beForwardOrBackKnock, which stops Update
 * from calling Follow until they clear it. AiLogic on the same object shares this flag, canFollow
 * and canRotate. SetSkin must run before anything that plays the animator, because the animator
 * and crown come from the instantiated skin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dreamteck.Splines;

public class AIController : MonoBehaviour
{
    [Header(" Spline Management ")]
    public SplineFollower follower;
    /// <summary>
    /// Base cruising speed that boost and explode ease back to; SuperFollow drives the follower at
    /// 1.5 times this value, e.g. 10 gives 15.
    /// </summary>
    public float normalSpeed;
    public float propQuickSpeed;
    public float propSlowSpeed;
    public float boostSpeed;
    public float explodeSpeed;
    /// <summary>
    /// Fraction of the remaining gap closed per frame as boost or explode speed eases back to
    /// normalSpeed; it has to be above zero or those loops never reach their end.
    /// </summary>
    public float smooth;
    public Image CountryImage;
    /// <summary>
    /// False while a boost or explode coroutine runs, so a second one cannot start over it.
    /// </summary>
    private bool canBoost = true;
    /// <summary>
    /// Cruising speed that Follow copies into the follower; boost and explode raise it and then
    /// ease it back.
    /// </summary>
    private float speed;

    [Header(" Behavior ")]
    public float timeBetweenChange = 3f;
    /// <summary>
    /// Lane swings pick a rotationOffset.z uniformly in [-maxAngle, maxAngle].
    /// </summary>
    public float maxAngle = 80f;
    [HideInInspector]
    public bool canFollow;
    /// <summary>
    /// False while RotateCoroutine or AiLogic.AiMove is steering; Follow starts no new swing until
    /// it is true again, and RotateCoroutine stops early if it turns true from outside.
    /// </summary>
    public bool canRotate = true;

    private Animator animator;
    /// <summary>
    /// Offset from the follower, taken after Start reparents; Follow snaps the racer back to it
    /// every frame.
    /// </summary>
    private Vector3 initialLocalPosition;
    private Rigidbody rig;
    public Text nameText;
    public float angleSmooth;
    private Transform parentFollower;
    /// <summary>
    /// Follow adds frame time to timer and starts a lane swing once it reaches nextTime.
    /// </summary>
    private float timer, nextTime;
    public bool isFinish;
    public Transform skinParent;
    private GameObject crown;

    [Header(" AIState ")]
    public Transform AiParent;
    /// <summary>
    /// While true, Update skips Follow, so a speed written by a coroutine is not overwritten by
    /// cruising speed.
    /// </summary>
    public bool beForwardOrBackKnock;
    /// <summary>
    /// Set during PropAddSpeed; StoneCutSpeed does nothing while it is true.
    /// </summary>
    public bool IsSpeedAddState;
    public bool FollwAdd;
    public bool IsFly;

    public AiLogic aiLogic;

    /// <summary>
    /// While true, Update forces followSpeed to 1.5 times normalSpeed; it is cleared once this
    /// racer passes GameController's first follower.
    /// </summary>
    public bool SuperFollow;
    public GameObject Effect;

    /// <summary>
    /// Replaces only child 0 of skinParent, then takes the animator from the new instance's root;
    /// the prefab needs an Animator on its root and at least one child.
    /// </summary>
    public void SetSkin(GameObject skin)
    {
        if (skinParent.childCount>0)
        {
            Destroy(skinParent.GetChild(0).gameObject);
        }      

        this.animator = Instantiate(skin, skinParent).GetComponent<Animator>();
        // The crown is the Character_Pelvis object under the skin's first child if it has one,
        // otherwise the skin's CrownShow.Crown; either way it starts hidden.
        if (animator.transform.GetChild(0).Find("Character_Pelvis") != null)
        {
            crown = animator.transform.GetChild(0).Find("Character_Pelvis").gameObject;
        }
        else
        {
            crown = animator.transform.GetComponent<CrownShow>().Crown;
        }
        animator.Play("wait");
        crown.SetActive(false);
    }
    public void SetFollow(bool follow)
    {
        canFollow = follow;
        if (canFollow == true)
        {
            animator.Play("wait");
        }
    }
    void Start()
    {
        aiLogic = GetComponent<AiLogic>();
        isFinish = false;
        parentFollower = follower.transform;
        // Reparenting comes before the local position is recorded, so initialLocalPosition is the
        // offset from the follower and not a world position.
        transform.SetParent(parentFollower);
        rig = GetComponent<Rigidbody>();
        this.canFollow = false;
        this.speed = this.normalSpeed;
        this.initialLocalPosition = transform.localPosition;
        // First swing delay, e.g. with timeBetweenChange 3 it falls between 1 and 5 s.
        this.nextTime = this.timeBetweenChange + Random.Range(-2f, 2f);
    }

    public void KnockFly(bool isleft,bool IsPlayer)
    {
        // Only knocks from the player count; with IsPlayer false the call does nothing.
        if (IsPlayer)
        {
            GameController.Instance.KillShow();
            StartCoroutine(StartFlying(isleft));
        }
    }

    IEnumerator StartFlying(bool isleft)
    {
        // The collider is off for the whole flight so no further hits register; it is turned back
        // on only when the racer rejoins the track.
        this.transform.GetComponent<Collider>().enabled = false;

        beForwardOrBackKnock = true;
        IsFly = true;
        this.animator.Play("fly");
        this.animator.speed = 1;
        this.follower.motion.rotationOffset = Vector3.zero;
        // Detached from the follower and made non-kinematic without gravity, so the Translate
        // calls below move it freely.
        this.transform.SetParent(null);
        this.rig.isKinematic = false;
        this.rig.useGravity = false;
        // 200 frames at 0.1 per axis carry the racer 20 units up, 20 sideways and 20 forward in
        // its own space.
        float step = 0.1f;
        for (int i = 0; i < 200; i++)
        {
            if (isleft)
            {
                this.transform.Translate(Vector3.up * step, Space.Self);
                this.transform.Translate(Vector3.left * step, Space.Self);
                this.transform.Translate(Vector3.forward * step, Space.Self);
            }
            else
            {
                this.transform.Translate(Vector3.up * step, Space.Self);
                this.transform.Translate(Vector3.right * step, Space.Self);
                this.transform.Translate(Vector3.forward * step, Space.Self);
            }
            // Pitch and roll are reset each frame and only yaw is kept, so the local axes used by
            // Translate stay level.
            Vector3 yawOnly = Vector3.zero;
            yawOnly.y = this.transform.localEulerAngles.y;
            transform.localEulerAngles = yawOnly;
            yield return null;
        }

        // One second after the flight the follower is stopped, and one second later the racer is
        // put back on the track.
        yield return new WaitForSeconds(1);
        this.follower.followSpeed = 0;
        yield return new WaitForSeconds(1);
        IsFly = false;
        this.transform.GetComponent<Collider>().enabled = true;
        this.transform.SetParent(AiParent);

        this.transform.localPosition = Vector3.zero;
        this.transform.localEulerAngles = Vector3.zero;
        // Spline length from the start to GameController's first follower, minus 40, is the target
        // for this racer.
        float posofplayer = GameController.Instance.followers[0].computer.CalculateLength(0, GameController.Instance.followers[0].result.percent, 1.0) - 40f;
        float posofai = this.follower.computer.CalculateLength(0, this.follower.result.percent, 1.0);
        // Moves the follower by the length gap so it lands 40 units behind that follower, e.g.
        // that follower at 300 and this one at 250 gives Move(10).
        this.follower.Move((posofplayer - posofai));
        beForwardOrBackKnock = false;
    }

    private void Update()
    {
        // The speed effect hides under 13.5 and speed is capped at 20; both checks run before the
        // finish check, so they still apply after finishing.
        if (this.follower.followSpeed < 13.5)
        {
            this.Effect.SetActive(false);
        }
        if (this.follower.followSpeed > 20)
        {
            this.follower.followSpeed = 20;
        }

        if (isFinish == true)
        {
            Effect.SetActive(false);
            return;
        }

        // Ahead of GameController's first follower, the racer loses SuperFollow and bleeds 0.01
        // speed per frame, not per second, down to 10.
        if (follower.result.percent > GameController.Instance.followers[0].result.percent)
        {
            SuperFollow = false;
            if (follower.followSpeed > 10)
            {
                follower.followSpeed -= 0.01f;
            }
        }

        // This override comes after the bleed, so SuperFollow speed wins in the same frame.
        if(SuperFollow == true)
        {
            follower.followSpeed = normalSpeed*1.5f;
        }

        

        // A racer that is not following is held at speed 0 every frame, so speeds set by
        // coroutines have no effect until it is released.
        if (canFollow == true)
        {
            if (beForwardOrBackKnock == false)
            {
                Follow();
            }
            // Animation rate tracks speed, e.g. followSpeed 12 plays at 1.5 times.
            this.animator.speed = this.follower.followSpeed / 8f;
        }
        else follower.followSpeed =0;
    }


    /// <summary>
    /// Sets the cruising speed and schedules random lane changes. A steep lateral offset beyond ±40
    /// gives speed (normalSpeed, or more while a boost eases back); near the centre it gives
    /// speed + 1. A moving racer ahead of the player keeps its speed, which Update bleeds instead.
    /// </summary>
    private void Follow()
    {
        if (aiLogic.IsSuperSpeed || (follower.followSpeed > 0 && follower.result.percent > GameController.Instance.followers[0].result.percent))
        {
            
        }
        else
        {
            if (parentFollower.GetComponent<SplineFollower>().motion.rotationOffset.z < -40 || parentFollower.GetComponent<SplineFollower>().motion.rotationOffset.z > 40)
            {
                this.follower.followSpeed = this.speed;
            }
            else { this.follower.followSpeed = this.speed + 1f; }
        }

        // Snapping back each frame cancels any drift of the racer from its spot on the follower.
        this.transform.localPosition = this.initialLocalPosition;
        this.timer += Time.deltaTime;
        // When the interval elapses the timer resets and a new interval is rolled, even when no
        // swing can start because canRotate is false.
        if (this.timer >= this.nextTime)
        {
            this.timer = 0f;
            this.nextTime = this.timeBetweenChange + Random.Range(-2f, 2f );
            if (this.canRotate)
            {
                // Started by name, so it can also be stopped by name.
                StartCoroutine("RotateCoroutine");
            }
        }
    }

    private IEnumerator RotateCoroutine()
    {
        this.canRotate = false;
        // Only z changes; x and y are copied from the current offset so MoveTowards leaves them
        // alone.
        float angle = Random.Range(-maxAngle, maxAngle);
        
        Vector3 targetAngles = follower.motion.rotationOffset;
        targetAngles.z = angle;
        while (follower.motion.rotationOffset != targetAngles && ! canRotate)
        {
            // Moves at most angleSmooth degrees per frame, e.g. 0 to 30 with angleSmooth 2 takes
            // 15 frames.
            this.follower.motion.rotationOffset = Vector3.MoveTowards(this.follower.motion.rotationOffset, targetAngles, angleSmooth);
            yield return null;
        }
        this.animator.Play("wait");
        this.canRotate = true;
        yield return null;
    }

    public void Boost()
    {
        if (canBoost)
        {
            StartCoroutine("BoostCoroutine");
        }
    }

    private IEnumerator BoostCoroutine()
    {
        this.canBoost = false;
        this.speed = boostSpeed;
        // Eases from boostSpeed toward normalSpeed by smooth per frame, e.g. 20 to 10 with smooth
        // 0.1 needs 44 frames before the gap drops under 0.1.
        while (Mathf.Abs(speed - normalSpeed) > 0.1f)
        {
            this.speed = Mathf.Lerp(speed, normalSpeed, this.smooth);
            yield return null;
        }        
        this.speed = this.normalSpeed;
        animator.Play("wait");
        this.canBoost = true;
    }

    /// <summary>
    /// Same easing as BoostCoroutine but starting from explodeSpeed, and it plays no animation at
    /// the end.
    /// </summary>
    private IEnumerator ExplodeCoroutine()
    {
        this.canBoost = false;
        this.speed = explodeSpeed;
        while (Mathf.Abs(this.speed - this.normalSpeed) > 0.1f)
        {
            this.speed = Mathf.Lerp(this.speed, this.normalSpeed, this.smooth);
            yield return null;
        }
        this.speed = this.normalSpeed;
        this.canBoost = true;
    }

    IEnumerator KnockSpeedAdd()
    {
        this.beForwardOrBackKnock = true;
        Effect.SetActive(true);
        this.follower.followSpeed = 15;
        // Drops 0.5 every 0.13 s: 15 to 12 takes six steps, about 0.78 s, and the effect hides at
        // the step that reaches 13.
        while (this.follower.followSpeed > 12)
        {
            this.follower.followSpeed -= 0.5f;
            if (this.follower.followSpeed < 13.5)
            {
                this.Effect.SetActive(false);
            }
            yield return new WaitForSeconds(0.13f);
        }
        this.beForwardOrBackKnock = false;
    }

    IEnumerator KnockSpeedCut(float meSpeed)
    {
        this.beForwardOrBackKnock = true;
        this.follower.followSpeed = 10;
        // Climbs 0.5 every 0.2 s from 10 to 12, four steps in 0.8 s.
        while (this.follower.followSpeed < 12)
        {
            this.follower.followSpeed += 0.5f;
            yield return new WaitForSeconds(0.2f);
        }
        this.beForwardOrBackKnock = false;
    }

    IEnumerator PropAddSpeed()
    {
        this.beForwardOrBackKnock = true;
        IsSpeedAddState = true;
        // 20 is also the cap in Update, so the racer holds top speed for the 3 s.
        this.follower.followSpeed = 20;
        Effect.SetActive(true);
        yield return new WaitForSeconds(3);
        Effect.SetActive(false);
        this.beForwardOrBackKnock = false;
        IsSpeedAddState = false;
    }

    IEnumerator StoneCutSpeed()
    {
        // A racer in the speed-add state ignores the slowdown entirely; otherwise it holds
        // propSlowSpeed for one second.
        if (!IsSpeedAddState)
        {
            this.follower.followSpeed = propSlowSpeed;
            this.beForwardOrBackKnock = true;
            yield return new WaitForSeconds(1);
            this.beForwardOrBackKnock = false;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        
    }

    public void ResetAI()
    {
        this.transform.SetParent(this.follower.transform);
        this.isFinish = false;
        this.transform.localEulerAngles = Vector3.zero;
        animator.Play("wait");
        // Advances the wait clip by up to one second and gives a random playback rate, so racers
        // do not animate in step.
        animator.Update(Random.Range(0,1f));
        animator.speed = Random.Range(0.4f, 0.6f);
        // rig is set in Start, so a reset before Start skips restoring position, physics and lane
        // offset.
        if(rig == null)
        {
            return;
        }
        this.transform.localPosition = this.initialLocalPosition;
        this.rig.useGravity = false;
        this.rig.drag = 0;
        this.rig.velocity = Vector3.zero;
        this.follower.motion.rotationOffset = Vector3.zero;
    }

 
    public void SetPercent(double percent) 
    {
        this.follower.SetPercent(percent);
    }

     void ClearVelocity()
    {
        if (rig != null)
        {
            rig.velocity = Vector3.zero;
            rig.useGravity = false;
        }
    }

    private void Explode()
    {
        if (canBoost)
        {            
            StartCoroutine("ExplodeCoroutine");
        }
        // Coins are awarded and the texts refreshed even when no explode coroutine starts because
        // a boost is running.
        GameController.COINS += 15;

        FindObjectOfType<GameController>().UpdateCoinsTexts();
    }

    public bool AigravityBattle(GameObject me, GameObject other)
    {
        int meAigravity = me.GetComponent<AiLogic>().Aigravity;
        int otherAigravity = other.GetComponent<AiLogic>().Aigravity;
        // Returns false only when me's Aigravity is strictly higher; a tie, e.g. 3 against 3,
        // returns true.
        if (meAigravity > otherAigravity)
        {
            return false;
        }

        return true;
    }
}

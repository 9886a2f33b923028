/*
 * Steers an AI racer next to its AIController. While the controller follows and canRotate is true,
 * Update scans a 5-unit sphere for stones and characters and starts AiMove, which turns the
 * follower's lane offset toward a target angle. AiMove holds its own and the controller's
 * canRotate false, so no new scan or random swing starts until it ends. The super-speed coroutines
 * set IsSuperSpeed and beForwardOrBackKnock, so the controller stops writing cruising speed for
 * their duration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dreamteck.Splines;

public class AiLogic : MonoBehaviour
{
    public int NpcRank;
    /// <summary>
    /// Racers compare Aigravity when they meet; the higher value wins.
    /// </summary>
    public int Aigravity;
    public Collider[] OtherProp;
    public Collider[] OtherCha;
    public SplineFollower follower;

    public AIController aIController;

    /// <summary>
    /// Degrees per frame that AiMove turns, e.g. 2 turns 50 degrees in 25 frames.
    /// </summary>
    public int IQ=2;

    public bool canRotate = true;
    public AiBigState IsAI;
    public AiSmallState aiSmallState;

    public Text rankText;
    /// <summary>
    /// GaiLv uses it to forbid two false results in a row.
    /// </summary>
    int missesInRow;
    public bool IsSuperSpeed;
    public bool IsSuperSpeedB;

    // Start is called before the first frame update
    void Start()
    {
        aIController = GetComponent<AIController>();
        follower = GetComponent<AIController>().follower;
    }

    // Update is called once per frame
    void Update()
    {
        if (aIController.canFollow && canRotate)
        {
            NearHaveProp();
            AiStateChange();
        }
    }

    public void SetRank(int rank)
    {        
        this.NpcRank = rank;
        // Formats as the number followed by th, e.g. 3 gives 3th.
        rankText.text = string.Format("{0}th", rank);
    }

    public void NearHaveProp()
    {
        aiSmallState = AiSmallState.Avoid;

        // Only the first hit on the Prop layer is looked at; a Prop-tagged hit changes nothing.
        OtherProp = Physics.OverlapSphere(transform.position, 5, LayerMask.GetMask(new string[] { "Prop" }));
        if (OtherProp.Length != 0)
        {
            if(OtherProp[0].transform.tag== "Prop")
            {

            }
            else if(OtherProp[0].transform.tag== "Stone")
            {
                float[] sideAngles = { -50f, 50f };
                // Steers away from the stone's state: left goes to +50, right to -50, center to
                // either side at random, sides to the middle.
                switch (OtherProp[0].transform.GetComponent<StoneBroken>().state)
                {
                    case StoneState.left:
                        StartCoroutine("AiMove", 50);
                        break;
                    case StoneState.right:
                        StartCoroutine("AiMove", -50);
                        break;
                    case StoneState.center:
                        StartCoroutine("AiMove", sideAngles[Random.Range(0,2)]);
                        break;
                    case StoneState.sides:
                        StartCoroutine("AiMove", 0);
                        break;
                    default:
                        break;
                }
            }
        }
        
    }

    public IEnumerator AiMove(float targetAngle)
    {
        StopCoroutine("RotateCoroutine");
        this.canRotate = false;
        aIController.canRotate = false;

        Vector3 targetAngles = follower.motion.rotationOffset;
        targetAngles.z = targetAngle;
        // The break after the move ends the loop as soon as z matches, saving a frame.
        while (follower.motion.rotationOffset != targetAngles)
        {
            this.follower.motion.rotationOffset = Vector3.MoveTowards(this.follower.motion.rotationOffset, targetAngles, IQ);
            if (follower.motion.rotationOffset.z == targetAngles.z)
            {
                break;
            }
            yield return null;
        }
        // Both flags are restored only here, so an AiMove stopped from outside leaves them false
        // unless the caller resets them.
        aIController.canRotate = true;
        this.canRotate = true;
    }
    /// <summary>
    /// Returns true three times in four, and after a false the next call is always true.
    /// </summary>
    bool GaiLv()
    {
        if (missesInRow == 1)
        {
            missesInRow = 0;
            return true;
        }
        if (Random.Range(0, 4) < 3)
        {
            missesInRow = 0;
            return true;
        }
        else
        {
            missesInRow = 1;
            return false;
        }
    }
    public void AiStateChange()
    {
        OtherCha = Physics.OverlapSphere(transform.position, 5, LayerMask.GetMask(new string[] { "Character" }));
        // The racer's own collider is in the list too, so more than one hit means someone else is
        // near; other is the first hit that is not the racer itself.
        if (OtherCha.Length > 1)
        {
            // Only this one nearby character is handled; any further hits are ignored.
            Transform other = OtherCha[OtherCha[0].transform == transform ? 1 : 0].transform;
            if (other.tag == "Ai")
            {
                // A stronger AI is avoided without steering; against an equal or weaker one the
                // racer cuts into its lane.
                if (other.GetComponent<AiLogic>().Aigravity > this.Aigravity)
                {
                    aiSmallState = AiSmallState.Avoid;
                }
                else
                {
                    aiSmallState = AiSmallState.Knock;
                    // Stopcor runs in the same frame as NearHaveProp, so steering toward a
                    // character replaces a stone dodge started just before.
                    Stopcor();
                    StartCoroutine("AiMove", other.GetComponent<AIController>().follower.motion.rotationOffset.z);
                }
            }
            else if(other.tag=="Player")
            {
                aiSmallState = AiSmallState.Hinder;
                Stopcor();
                // Steers into the player's lane, read from the player's follower offset.
                StartCoroutine("AiMove", other.GetComponent<PlayerController>().parentFollower.motion.rotationOffset.z);
            }
            
        }
        else
        {
            aiSmallState = AiSmallState.Avoid;
        }
    }

    public void Stopcor()
    {
        // A stopped AiMove never reaches its own reset lines, so canRotate is restored here; the
        // controller's flag stays false until the next AiMove ends.
        this.canRotate = true;
        StopCoroutine("AiMove");
    }

    public void SpeedChange()
    {
    }

    IEnumerator startSuperAdd()
    {
        IsSuperSpeed = true;
        this.aIController.beForwardOrBackKnock = true;
        // Integer range: speed 14 to 16, held for 2 to 4 whole seconds.
        this.follower.followSpeed = UnityEngine.Random.Range(14, 17);
        yield return new WaitForSeconds(UnityEngine.Random.Range(2, 5));
        this.aIController.beForwardOrBackKnock = false;
        IsSuperSpeed = false;

    }

    IEnumerator startSuperAdd2()
    {
        IsSuperSpeedB = true;

        IsSuperSpeed = true;
        this.aIController.beForwardOrBackKnock = true;
        this.follower.followSpeed = UnityEngine.Random.Range(14, 17);
        // Same speed range as startSuperAdd, but a fixed 3.5 s, with IsSuperSpeedB also set for
        // that time.
        yield return new WaitForSeconds(3.5f);
        this.aIController.beForwardOrBackKnock = false;
        IsSuperSpeedB = false;

        IsSuperSpeed = false;

    }

}

/*
 * Each frame, pressing W moves the assigned spline follower by 0.5 and logs its spline's
 * calculated length.
 */
using UnityEngine;

public class TestCharacter : MonoBehaviour
{
    public Dreamteck.Splines.SplineFollower splineFollower;
    void Start()
    {
        
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.W))
        {
            // splineFollower must be assigned, or pressing W throws a NullReferenceException.
            splineFollower.Move(0.5f);
            Debug.Log("splineFollower.computer.CalculateLength:" +splineFollower.computer.CalculateLength());
        }
    }
}

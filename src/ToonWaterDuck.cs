/*
 * Drives a Rigidbody from arrow or WASD keys each physics step: forward or back force along its
 * facing, and yaw torque around its local up axis.
 */
using UnityEngine;

public class ToonWaterDuck : MonoBehaviour {

    public void FixedUpdate()
    {
        if (Input.GetKey("up") || Input.GetKey("w"))
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the push per step is
            // constant; opposite keys held together cancel.
            GetComponent<Rigidbody>().AddForce(transform.forward * Time.deltaTime * 1000);
        }

        if (Input.GetKey("down") || Input.GetKey("s"))
        {
            GetComponent<Rigidbody>().AddForce(transform.forward * Time.deltaTime * -1000);
        }


        if (Input.GetKey("right") || Input.GetKey("d"))
        {
            GetComponent<Rigidbody>().AddTorque(transform.up * Time.deltaTime * 550);
        }
        if (Input.GetKey("left") || Input.GetKey("a"))
        {
            GetComponent<Rigidbody>().AddTorque(transform.up * Time.deltaTime * -550);
        }
    }
}

/*
 * Applies buoyancy to any rigidbody whose collider stays inside this trigger while below world
 * height zero.
 */
using UnityEngine;

public class Water : MonoBehaviour
{
    [Header(" Floating ")]
    public float floatingForce;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    

    void OnTriggerStay(Collider other)
    {
        if (other.transform.position.y < 0)
        {
            // Force grows with depth: floatingForce 10 at y = -0.5 gives an upward force of 5 each
            // physics step.
            other.attachedRigidbody.AddForce(Vector3.up * floatingForce * Mathf.Abs(other.transform.position.y));

        }
    }
}

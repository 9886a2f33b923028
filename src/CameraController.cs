/*
 * Keeps the camera at the world offset from target measured in Start, reapplied every frame.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    [Header(" Target ")]
    public Transform target;
    private Vector3 initialOffset;

    void Start()
    {
        this.initialOffset = transform.position - target.position;
    }

    void Update()
    {
        this.transform.position = this.target.position + initialOffset;
    }
}

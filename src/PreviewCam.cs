/*
 * Turns its object about the local up axis at 40 degrees per second. Starting one second after
 * Start, it replays every particle system under a car's light object every three seconds. Init
 * supplies that light object and activates it and its children. ClearEffect drops the particle
 * list so the replays stop.
 */
using UnityEngine;

public class PreviewCam : MonoBehaviour
{
    public GameObject carLightObj;

    public Transform frontLight1;
    public Transform frontLight2;

    public ParticleSystem[] carPreSmokes;

    private void Start()
    {
        InvokeRepeating("PlayCarSmokePs", 1f, 3f);
    }

    private void Update()
    {        
        // The rotation is scaled by deltaTime, so its rate does not depend on frame rate. The
        // negative angle sets the turning direction.
        transform.Rotate(Vector3.up, -40f * Time.deltaTime);
    }

    public void Init(Transform carLightTrans)
    {
        carLightTrans.gameObject.SetActive(true);
        carLightObj = carLightTrans.gameObject;

        // Find without a path looks only among direct children and returns null if none has the
        // name.
        frontLight1 = carLightTrans.Find("Front1");
        frontLight2 = carLightTrans.Find("Front2");

        // Inactive children are included: the loop below activates them.
        carPreSmokes = carLightTrans.GetComponentsInChildren<ParticleSystem>(true);

        // Activates every direct child of the light object.
        for (int i = 0; i < carLightTrans.childCount; i++)
        {
            carLightTrans.GetChild(i).gameObject.SetActive(true);
        }
    }

    private void PlayCarSmokePs()
    {
        // The list is null before Init and after ClearEffect, and then the repeating call does
        // nothing.
        if (carPreSmokes != null && carPreSmokes.Length > 0)
        {
            for (int i = 0; i < carPreSmokes.Length; i++)
            {
                carPreSmokes[i].Play();
            }
        }
    }

    public void ClearEffect()
    {
        carPreSmokes = null;
    }
}

/*
 * Spins its object about z, turning it by speed degrees each fixed step. AddSpeed tweens speed up
 * to targetSpeed over one second. StopSpeed sets a stop angle: once z comes within 5 degrees of
 * it, speed drops by 4 per second until zero, and then the callback runs. Each time the wheel
 * enters a new 60-degree sector, the pointer zhizhen tilts to -15 and back.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class RotateSelfPro : MonoBehaviour
{
    public float speed = 2;
    public float targetSpeed = 2;
    public float reducespeed;
    public Transform zhizhen;

    private bool startStop=false;
    private Vector3 start;
    private Action action;
    private float degree;
    int lastZhizhen;
    Sequence sequence;

    void Start()
    {
        // -1 matches no sector, so the first FixedUpdate always plays a tick.
        lastZhizhen = -1;
    }
    void OnEnable()
    {
        zhizhen.eulerAngles = Vector3.zero;
        // Speed is in degrees per fixed step, so the wheel creeps slowly until AddSpeed runs.
        speed = 0.02f;
    }

    public void AddSpeed()
    {
        DOTween.To(()=> { return speed; }, x=> { speed = x; }, targetSpeed,1).SetEase(Ease.InCubic).OnComplete(()=> { });
    }

    public void StopSpeed(float _degree, Action _action)
    {
        startStop = true;
        // The given angle is shifted by 260 and wrapped into 0–360. For example, 100 becomes -160
        // and then 200, so slowing starts when z is near 200.
        degree = _degree - 260;
        if (degree < 0)
        {
            degree += 360;
        }
        action = _action;
    }
    
    void FixedUpdate()
    {
        if(startStop && transform.eulerAngles.z< degree+5 && transform.eulerAngles.z > degree - 5)
        {
            start = transform.eulerAngles;
            startStop = false;
            // A nonzero reducespeed marks the slow-down phase. Until then, the subtraction below
            // leaves speed unchanged.
            reducespeed = 4;
        }
        speed -= reducespeed * Time.fixedDeltaTime;
        // Checking reducespeed keeps the callback to one call per stop, since it is cleared here.
        if (speed <= 0 && reducespeed!=0)
        {
            speed = 0;
            reducespeed = 0;
            action.Invoke();
        }
        // The rotation is not scaled by time, so the rate depends on the fixed step length.
        transform.Rotate(Vector3.forward * speed);

        // The sector index is (z + 30) / 60 in whole numbers. For example, z = 95 gives 125 / 60 =
        // 2, so sectors are centred on multiples of 60.
        if (lastZhizhen != (int)(transform.eulerAngles.z + 30) / 60)
        {
            if (sequence!=null)
            {
                // The previous tick tween is killed so quick sector changes restart the wobble
                // instead of stacking.
                sequence.Kill();             
            }
            sequence = DOTween.Sequence();
            sequence.Append(zhizhen.DORotate(new Vector3(0, 0, -15), 0.2f, RotateMode.Fast));
            sequence.Append(zhizhen.DORotate(new Vector3(0, 0, 0), 0.2f, RotateMode.Fast));
            sequence.Play();
            lastZhizhen = (int)((transform.eulerAngles.z + 30) / 60);
        }
    }
}

/*
 * Exposes two AnimationCurve fields in the Unity inspector and has no behaviour.
 */
using UnityEngine;

public class MyCurve : MonoBehaviour {
    public AnimationCurve curve1;
    public AnimationCurve curve2;
}

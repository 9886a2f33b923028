using Dreamteck.Splines;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds a rank and the SplineFollower on this object.
/// </summary>
public class AiSpeedChange : MonoBehaviour
{
    public int Rank;

    public bool IsFlashFollow;

    public SplineFollower follower;
    // Start is called before the first frame update
    void Start()
    {
        follower = transform.GetComponent<SplineFollower>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void StartFlash()
    {
    }
    
}

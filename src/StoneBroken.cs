/*
 * Removes an obstacle once it nears the end of its spline or the game stops, and plays its break
 * animation on demand.
 */
using UnityEngine;

public class StoneBroken : MonoBehaviour
{
    public Animator Ani;

    public StoneState state;
    // Start is called before the first frame update
    void Start()
    {
        
        if (transform.GetComponent<Animator>() != null)
        {
            Ani = transform.GetComponent<Animator>();
        }  

    }

    // Update is called once per frame
    void Update()
    {
        if (transform.GetComponent<Dreamteck.Splines.SplineFollower>() != null)
        {
            // CalculateLength measures the spline left from the current percent to the end; with
            // under 30 units left, the object is destroyed.
            if (transform.GetComponent<Dreamteck.Splines.SplineFollower>().computer.CalculateLength(transform.GetComponent<Dreamteck.Splines.SplineFollower>().result.percent, 1, 1) < 30)
            {
                Destroy(gameObject);
            }
        }
        if (!GameController.Instance.istart)
        {
            Destroy(gameObject);
        }
    }

    public void PlayAni()
    {
        Ani.SetBool("Broken", true);
        // Disabling the collider stops further hits during the 0.5 second delay before
        // destruction.
        gameObject.GetComponent<Collider>().enabled = false;
        Destroy(gameObject, 0.5f);
    }


}

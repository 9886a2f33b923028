using UnityEngine;

/// <summary>
/// Holds the crown object for skins that lack a pelvis bone. AIController reads it from here.
/// </summary>
public class CrownShow : MonoBehaviour
{
    public GameObject Crown;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

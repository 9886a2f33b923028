/*
 * Places stone obstacles along the road. CreatProps rewinds follwer to the start and runs
 * CreatProp, which steps the follower along the spline and at some stops instantiates a random
 * stone prefab at this object's pose, turned 90 degrees in yaw and parented under the Road-tagged
 * object. It also starts Creat_Add on the player's parent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dreamteck.Splines;

public class Creat : MonoBehaviour
{
    public static Creat _instance;
    public float PropDis;
    public GameObject[] StonePropPrefab;
    public SplineFollower follwer;

    int missesInRow;
    // Start is called before the first frame update
    void Awake()
    {
        _instance = this;
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }
    //在玩家开始游戏时，调用
    public void CreatProps()
    {
        follwer.SetPercent(0);

        StartCoroutine(CreatProp());
        StartCoroutine(PlayerController._Instance.transform.parent.GetComponent<SpeedAddCreat>().Creat_Add());
    }

    //生成道具
    IEnumerator CreatProp()
    {
        // Stones start 45 units in and are tried every 20, e.g. a length of 445 gives 20 tries; a
        // fractional count such as 20.5 gives 21.
        PropDis = 20;
        follwer.Move(45);
        float Length = follwer.CalculateLength(0, 1);
        float MaxNum = (Length - 45) / PropDis;
        for (int i = 0; i < MaxNum; i++)
        {       
            follwer.Move(PropDis); 
            // Spots with 30 units or less left to the end never get a stone.
            if (GaiLv()&& follwer.CalculateLength(follwer.result.percent, 1) > 30)
            {
                // Each placed stone costs one frame; skipped spots cost none.
                yield return null;
                int index = Random.Range(0, StonePropPrefab.Length);
                GameObject stone = Instantiate(StonePropPrefab[index]);
                stone.transform.position =transform.position;
                stone.transform.rotation = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y+90, transform.eulerAngles.z);

                stone.transform.SetParent(GameObject.FindWithTag("Road").transform);
            }
        }
    }


    /// <summary>
    /// Returns true half the time, and after a false the next call is always true.
    /// </summary>
    bool GaiLv()
    {
        if (missesInRow == 1)
        {
            missesInRow = 0;
            return true;
        }
        if (Random.Range(0, 2) == 0)
        {
            missesInRow = 0;
            return true;
        }
        else
        {
            missesInRow = 1;
            return false;
        }
    }
}

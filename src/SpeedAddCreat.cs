/*
 * Spawns pickup prefabs onto the same spline this object follows, placed ahead of it with a random
 * tilt. CreatAdd runs on a P key press, or every 8 seconds from the Creat_Add coroutine while
 * GameController reports the game started. Each call spawns only when GaiLv allows it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpeedAddCreat : MonoBehaviour
{
    public float Speed = 8;
    public float WaitSec = 5;
    float[] AddAngle = { 45, 0, -45 };
    public GameObject AddPrefab;
    int missesInRow;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.P))
        {
            CreatAdd();
        }    
    }

    public void CreatAdd()
    {
        if (GaiLv())
        {
            GameObject go = Instantiate(AddPrefab);
            go.AddComponent<Dreamteck.Splines.SplineFollower>();
            // The new follower reuses this object's spline and starts at its current percent, then
            // moves 20 along it, so it appears ahead on the same track.
            go.transform.GetComponent<Dreamteck.Splines.SplineFollower>().computer = transform.GetComponent<Dreamteck.Splines.SplineFollower>().computer;
            go.transform.GetComponent<Dreamteck.Splines.SplineFollower>().SetPercent(transform.GetComponent<Dreamteck.Splines.SplineFollower>().result.percent);
            go.transform.GetComponent<Dreamteck.Splines.SplineFollower>().Move(20);
            go.transform.GetComponent<Dreamteck.Splines.SplineFollower>().motion.rotationOffset = new Vector3(0, 0, AddAngle[UnityEngine.Random.Range(0, AddAngle.Length)]);
            go.transform.GetComponent<Dreamteck.Splines.SplineFollower>().followSpeed = Speed;
        }
    }

    public IEnumerator Creat_Add()
    {
        while (GameController.Instance.istart)
        {
            CreatAdd();
            yield return new WaitForSeconds(8f);
        }
    }

    bool GaiLv()
    {
        // One miss forces the next call to succeed, so two misses never happen in a row; otherwise
        // each call is a 50% draw.
        if (missesInRow == 1)
        {
            missesInRow = 0;
            return true;
        }
        if (UnityEngine.Random.Range(0, 2) == 0)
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

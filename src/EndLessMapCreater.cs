/*
 * Builds an endless track as a chain of road segments, each an EndLessMapUnit instantiated under
 * this object and starting at the end position of the previous one. TestCreate clears any old
 * segments, lays three, then places the car and readies it with the first segment's road data.
 * After that, each PassRemoveTrigger call destroys the segment remembered from the previous call,
 * remembers the new one and appends another, so the chain keeps rolling forward. The car field is
 * set only in TestCreate, so PassRemoveTrigger needs TestCreate to have run first.
 */
using System.Collections;
using System.Collections.Generic;
using BelviNia.TJRender.Res;
using UnityEngine;
public class EndLessMapCreater : MonoBehaviour {//创建一个无尽模式的地图
    private static EndLessMapCreater _instance;
    public static EndLessMapCreater Instance {
        get
        {
            if (_instance==null)
            {
                // Found lazily by object name on first access; if no object named
                // EndLessMapCreater exists, GetComponent is called on null and throws.
                _instance= GameObject.Find("EndLessMapCreater").GetComponent<EndLessMapCreater>();
            }
            return _instance;
        }
    }
    public GameObject prefab;
    public List<EndLessMapUnit> mapRoot;
    public List<GameObject> coins;
    public List<GameObject> objs;
    public int MapIndex;
    public Vector3 startPos;//出生坐标系
    public GameObject carRoot;//小车root
    public GameCameraFllow carCam;
    public CarChallengeControl carChallenge;
    /// <summary>
    /// 创建下一个
    /// </summary>

    CarController car;
    public void CreatNext()
    {
        if (mapRoot == null)
        {
            mapRoot = new List<EndLessMapUnit>();
        }
        Vector3 lastPos = Vector3.zero;
        if (mapRoot.Count!=0)
        {
            
            // The first segment starts at the origin; each later one continues from the last
            // segment's end.
            lastPos = mapRoot[mapRoot.Count-1].mapEndPos;
        }
        GameObject mapObj = Instantiate(prefab,transform);
        EndLessMapUnit unit =mapObj.AddComponent< EndLessMapUnit>();
        // The index is the list count at creation time, so after removals a new segment can reuse
        // an index an earlier one had.
        unit.Init(mapRoot.Count, lastPos);
        mapRoot.Add(unit);
    }

    int roadTimes;
    //获得的金币数
    public decimal getCoin;
    //获得的钻石数
    public decimal getDiamond;
    EndLessMapUnit needremove;
    /// <summary>
    /// 经过了这个道路移除触发器
    /// </summary>
    /// <param name="_needremove"></param>
    public void PassRemoveTrigger(EndLessMapUnit _needremove)
    {
        // Removal lags one call behind. With segments A, B, C, passing A keeps A and adds D;
        // passing B next destroys A and adds E.
        if (needremove!=null)
        {
            needremove.DestroyRoads();
            mapRoot.Remove(needremove);
        }
        needremove = _needremove;
        CreatNext();
        // After any removal, mapRoot[0] is the oldest remaining segment, and its speedmax becomes
        // the car's speed cap.
        car.roadMaxSpeed = mapRoot[0].m_roadData.speedmax;
    }
    /// <summary>
    /// 测试创建的路面
    /// </summary>
    public void TestCreate()
    {
        getCoin = 0;
        getDiamond = 0;
        if (mapRoot!=null)
        {
            for (int i = 0; i < mapRoot.Count; i++)
            {
                mapRoot[i].DestroyRoads();
            }
            mapRoot.Clear();
        }
        
        CreatNext();
        CreatNext();
        CreatNext();
        // carRoot is activated right away below and activated again after 0.1 seconds by
        // DelayShow.
        StartCoroutine(DelayShow());
        carRoot.SetActive(true);
        carRoot.transform.position = startPos;
        carCam.Init();
        car = carRoot.GetComponent<CarController>();
        // Safe to index because the three CreatNext calls above always leave at least three
        // segments.
        car.InfiniteGameReady(mapRoot[0].m_roadData);
        (UIManager.Instance.GetPanel(PanelType.GamePanel) as GamePanel).InitGrogress(startPos, Vector3.zero, carRoot.transform, GameModel.Infinite);
    }

    IEnumerator DelayShow()
    {
        yield return new WaitForSeconds(0.1f);
        carRoot.gameObject.SetActive(true);
    }
    /// <summary>
    /// 小车推出，无尽模式开始
    /// </summary>
    public void SureCarStart()
    {
        if (car!=null)
        {
            
            car.CarStart();
        }
    }
    /// <summary>
    /// 销毁当前金币实体
    /// </summary>
    public void DestroyCoinObj()
    {
        if (mapRoot != null)
        {
            for (int i = 0; i < mapRoot.Count; i++)
            {
                mapRoot[i].DestroyRoads();
            }
            mapRoot.Clear();
        }
    }
    /// <summary>
    /// 设置天气
    /// </summary>
    public void UpdateWeather()
    {
        roadTimes++;
        // The counter alternates. The first call takes the else branch with normal weather, and
        // the second resets it to 0 and picks a random weather, so every second call is random.
        if (roadTimes >= 2)
        {

            roadTimes = 0;
            // Random.Range(1, 5) yields 1 to 4, so enum values 0 and 5 or above are never chosen
            // here.
            carChallenge.ChangeWeather((WeatherType)Random.Range(1, 5));

        }
        else
        {
            // Needs at least two segments in mapRoot.
            mapRoot[1].ChangeEnvironment();
            carChallenge.ChangeWeather(WeatherType.normal);
            carChallenge.UpdateWeather(0, true);
        }
    }
}

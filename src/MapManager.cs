/*
 * Builds the level's track and theme scenery from prefab arrays, chosen by a level number stored
 * in PlayerPrefs. Awake reads that number and derives a map index and a theme index from it. It
 * then instantiates both. SetMap also passes the new map's SplineComputer to the followers, the
 * projector and the AIManager, so they all move along the same track. Instance is assigned in
 * Awake. SetNextLevel only saves the incremented number; Awake builds the scenery only from the
 * value it reads.
 */
using UnityEngine;
using DG.Tweening;
using Dreamteck.Splines;
using UnityEngine.UI;

/// <summary>
/// Inspector entries hold the prefabs. SetTheme builds a separate ThemeInfo that holds the spawned
/// copies, so Destroy is only ever called on copies.
/// </summary>
[System.Serializable]
public class ThemeInfo
{
    public GameObject start;
    public GameObject finish;
    public Vector3 startPosition;
    public Vector3 finishPosition;

    public void Init()
    {
        start.transform.localPosition = startPosition;
        finish.transform.localPosition = finishPosition;
    }

    public void Destroy()
    {
        GameObject.Destroy(start);
        GameObject.Destroy(finish);
    }
}

public class MapManager : MonoBehaviour
{
    [Header(" 测试模式 ")]
    public bool isTest;

    [Header(" 测试地图 ")]
    public GameObject testMap;

    [Header(" 测试主题 ")]
    [SerializeField]
    public ThemeInfo testTheme;

    public GameObject[] maps;
    private GameObject curMap;

    [SerializeField]
    public ThemeInfo[] themes;
    private ThemeInfo curTheme;

    public Transform themeStartParent;
    public Transform themeFinishParent;

    public static MapManager Instance;

    public GameObject GetCurMap()
    {
        return curMap;
    }

    public ThemeInfo GetCurTheme()
    {
        return curTheme;
    }

    public SplineComputer GetCurSplineComputer()
    {
        return curMap.GetComponent<SplineComputer>();
    }

    /// <summary>
    /// Index -1 or one past the end picks a random map; Random.Range's int form excludes its max,
    /// so with 5 maps the result is 0 to 4.
    /// </summary>
    public GameObject SetMap(int index)
    {
        //当前无场景或者场景下标越界
        if (index == -1 || index >= maps.Length)
        {
            //随机一个地图
            index = UnityEngine.Random.Range(0, maps.Length);
        }

        // The previous map is removed before the new one is created, so only one map lives under
        // this transform.
        if (curMap != null)
        {
            Destroy(curMap);
            curMap = null;
        }

        if (isTest)
        {
            curMap = GameObject.Instantiate(testMap,transform);
        }
        else
        {
            curMap = GameObject.Instantiate(maps[index], transform);
            // Only non-test maps get this fixed scale and rotation on their first child, so each
            // prefab in maps needs at least one child.
            curMap.transform.GetChild(0).localScale = new UnityEngine.Vector3(0.5f, 1.2f, 2f);
            curMap.transform.GetChild(0).localEulerAngles = new UnityEngine.Vector3(0, 14, 0);
        }

        // Every spline user reads the root SplineComputer of curMap, so each map prefab needs that
        // component on its root object.
        RunFollowTrans.computer = GetCurSplineComputer();
        PathProjector.computer = GetCurSplineComputer();
        PlayerFollower.computer = GetCurSplineComputer();
        aIManager.splineComputer = GetCurSplineComputer();
        creat.computer = GetCurSplineComputer();
        return curMap;
    }

    public ThemeInfo SetTheme(int index)
    {
        //当前无主题或者主题下标越界
        if (index == -1 || index >= themes.Length)
        {
            //随机一个主题
            index = UnityEngine.Random.Range(0, themes.Length);
        }

        if (curTheme != null)
        {
            curTheme.Destroy();
            curTheme = null;
        }
        // themes[index] is read before the isTest switch, so themes must hold at least one entry
        // even in test mode.
        ThemeInfo theme = themes[index];
        if (isTest)
        {
            theme = testTheme;
        }
        // A fresh ThemeInfo receives the copies, so the inspector entry's prefab references and
        // positions stay unchanged.
        curTheme = new ThemeInfo();
        //实例化出来
        curTheme.start = Instantiate(theme.start, themeStartParent);
        curTheme.finish = Instantiate(theme.finish, themeFinishParent);

        curTheme.startPosition = theme.startPosition;
        curTheme.finishPosition = theme.finishPosition;

        curTheme.Init();
        return curTheme;
    }
    /// <summary>
    /// One-based level for display: curLevel 0 shows as 1.
    /// </summary>
    public int CurShowLevel {
        get {
            return curLevel+1;
        }
    }
    public SplineFollower RunFollowTrans;
    public SplineProjector PathProjector;
    public GameController gameController;
    public SplineFollower PlayerFollower;

    private void Awake()
    {
        Instance = this;
        //获取关卡
        curLevel = PlayerPrefs.GetInt("GameLevel", 0);
        //根据关卡获取地图
        int curMapIndex = curLevel % maps.Length;
        // Each theme lasts four levels. With 3 maps and 2 themes, level 5 gives map 5 % 3 = 2 and
        // theme (5 / 4) % 2 = 1.
        int curThemeIndex = curLevel / (4) % themes.Length;
        SetMap(curMapIndex);
        SetTheme(curThemeIndex);
    }

    public Texture2D[] texture2Ds;
    public AIManager aIManager;
    public SplineFollower creat;
    public int curLevel;
    /// <summary>
    /// Only bumps and saves the counter; nothing is rebuilt here.
    /// </summary>
    public void SetNextLevel()
    {
        curLevel++;
        PlayerPrefs.SetInt("GameLevel", curLevel);
    }

    private void Start()
    {

    }
    public void FreshMapMaterial() {

    }
}

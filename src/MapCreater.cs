/*
 * Builds the story and multiplayer tracks and runs a race from setup to result. CreateGame clears
 * old pieces, lays alternating +x and -z straights as stretched blocks under this transform,
 * records one RoadCorner per straight, and caps the track with an EndPoint platform. It then
 * readies the player car and, in multiplayer, the AI cars. Cars that fall off come back through
 * MultiAIContinue, which uses the corner list to place them. Update waits for the player to finish
 * and ranks them against finished AI cars. Challenge runs are handed to EndLessMapCreater instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 剧情/多人模式的赛道与比赛流程。赛道是 +x、-z 交替的直路（roadPrefab 方块拉长，层 Road），
/// 每段路起点登记一个拐角到 roadCornerList（[0] 是起点），最后一块平台挂 EndPoint。
/// 本物体的子物体只放路面，DestroyRoads 全部删掉
/// </summary>
public class MapCreater : MonoBehaviour
{
    //路宽
    public const float RoadWidth = 16f;
    //1x1x1 带 BoxCollider 的方块
    public GameObject roadPrefab;
    //玩家的车
    public CarController car;
    //多人模式的电脑车
    public List<CarControllerAI> aiCars;
    public GameCameraFllow carCam;
    public ColorHelper colorHelper;
    public List<RoadCorner> roadCornerList;

    bool isRacing;
    bool isAIStart;

    /// <summary>
    /// 开始剧情模式
    /// </summary>
    public void StarGame()
    {
        CreateGame(GameModel.Story, GameData.Instance.currentLevelID);
    }

    /// <summary>
    /// 开始多人模式
    /// </summary>
    public void MultiStarGame()
    {
        CreateGame(GameModel.Multiplayer, GameData.Instance.currentMultLevelID);
    }

    /// <summary>
    /// 开始无尽挑战：用掉一张门票，没有门票就打开购买门票界面
    /// </summary>
    public void StarChallenge()
    {
        if (GameData.Instance.challengTimes <= 0)
        {
            UIManager.Instance.GetPanel(PanelType.BuyClgTimesPanel).OnEnter();
            return;
        }
        // The ticket is spent and saved before the endless track is built, so it stays used even
        // if the run is abandoned.
        GameData.Instance.challengTimes--;
        GameData.Instance.SaveData();
        UIManager.Instance.GetPanel(PanelType.MainPanel).OnExit();
        EndLessMapCreater.Instance.TestCreate();
        UIManager.Instance.GetPanel(PanelType.GamePanel).OnEnter();
    }

    void CreateGame(GameModel model, int level)
    {
        EndLessMapCreater.Instance.DestroyCoinObj();
        DestroyRoads();
        //关卡越高段数越多（5 到 16 段），段长 40/50/60 米轮换
        int count = Mathf.Min(4 + (level + 1) / 2, 16);
        Vector3 pos = transform.position;
        Vector3 dir = Vector3.right;
        for (int i = 0; i < count; i++)
        {
            // Even straights run +x and odd ones -z, so the final direction depends on whether
            // count is odd or even.
            dir = i % 2 == 0 ? Vector3.right : Vector3.back;
            Vector3 next = pos + dir * (40 + (level + i) % 3 * 10);
            CreateRoad(transform, pos, next);
            pos = next;
        }
        // The finish platform extends 15 m past the last straight, in that straight's direction.
        CreatePiece(transform, pos, pos + dir * 15f).AddComponent<EndPoint>();
        // This is the heading of the last straight: a y rotation of 90 degrees faces +x and 180
        // faces -z.
        float finishAngle = dir == Vector3.right ? 90f : 180f;

        // The player gets two revives per race, which MultiAIContinue spends.
        car.continueTimes = 2;
        ReadyCar(car, Table<CarItem>.Find(CarGameController.Instance.currentCarId), model, finishAngle, Vector3.zero);
        if (model == GameModel.Multiplayer)
        {
            //电脑车用玩家前后等级的车，关卡越高 AI 越强：D C B A S
            for (int i = 0; i < aiCars.Count; i++)
            {
                // Levels 1 to 2 give D, levels 3 to 4 give C, and every level from 9 on gives S.
                aiCars[i].AILevel = "DCBAS"[Mathf.Min((level - 1) / 2, 4)];
                // AI car i uses the player's car ID minus one plus i, clamped to the table. For
                // example, player ID 5 with three AI cars gives 4, 5 and 6.
                int id = Mathf.Clamp(car.carItem.ID - 1 + i, 1, Table<CarItem>.values.Count);
                // The offsets stagger the grid: AI 0 at (0, -2.5), AI 1 at (-1, 2.5), AI 2 at (-2,
                // -5) and AI 3 at (-3, 5) from the start.
                ReadyCar(aiCars[i], Table<CarItem>.Find(id), model, finishAngle, new Vector3(-i, 0f, (i % 2 == 0 ? -2.5f : 2.5f) * (i / 2 + 1)));
            }
        }
        // isRacing arms the finish check in Update, and isAIStart lets MultiSureStart start the AI
        // cars only once per race.
        isRacing = true;
        isAIStart = false;

        carCam.Init();
        GamePanel gamePanel = UIManager.Instance.GetPanel(PanelType.GamePanel) as GamePanel;
        gamePanel.InitGrogress(car.transform.position, pos, car.transform, model);
        gamePanel.OnEnter();
        UIManager.Instance.GetPanel(PanelType.MainPanel).OnExit();
        // The environment index cycles through the scene colour table and is 1-based. With 4 rows,
        // level 5 wraps back to environment 1.
        colorHelper.LoadEnvironment((level - 1) % Table<scenecolorData>.values.Count + 1);
    }

    void ReadyCar(CarControllerAI racer, CarItem item, GameModel model, float finishAngle, Vector3 offset)
    {
        racer.gameObject.SetActive(true);
        // Every racer starts from this transform's position plus its offset. Velocity is cleared
        // so motion from a previous race does not carry over.
        racer.transform.position = transform.position + offset;
        racer.rigid.velocity = Vector3.zero;
        racer.carItem = item;
        racer.gameModel = model;
        racer.mapCreater = this;
        racer.finishAngle = finishAngle;
        racer.GameReady();
    }

    /// <summary>
    /// 一段直路：两头各多出半个路宽盖住拐角，并登记它起点处的拐角
    /// （+x 路的起点是从 -z 左转来的 1 类弯，-z 路的起点是从 +x 右转来的 0 类弯，insidePoint 取弯内侧的角）
    /// </summary>
    public GameObject CreateRoad(Transform parent, Vector3 from, Vector3 to)
    {
        RoadCorner corner = new RoadCorner();
        // A straight heading +x gets type 1, with its inside point half a road width toward +x and
        // +z. A -z straight has equal x, so it gets type 0, with the point half a width toward -x
        // and -z.
        corner.turnCornerType = to.x > from.x ? 1 : 0;
        corner.insidePoint = from + new Vector3(RoadWidth, 0f, RoadWidth) * (corner.turnCornerType == 1 ? 0.5f : -0.5f);
        corner.roadWidth = RoadWidth;
        roadCornerList.Add(corner);
        return CreatePiece(parent, from, to);
    }

    /// <summary>
    /// 把 roadPrefab 拉成 from 到 to 的一块路面（厚 1 米，路面在 from/to 的高度）
    /// </summary>
    public GameObject CreatePiece(Transform parent, Vector3 from, Vector3 to)
    {
        GameObject road = Instantiate(roadPrefab, parent);
        road.layer = LayerMask.NameToLayer("Road");
        // The centre sits half a metre below the endpoints, so the top face of the unit cube is
        // level with them.
        road.transform.position = (from + to) * 0.5f + Vector3.down * 0.5f;
        // Adding RoadWidth on both axes gives the piece its width and an overhang of half a width
        // at each end. For example, (0,0,0) to (40,0,0) scales to 56 x 1 x 16.
        road.transform.localScale = new Vector3(Mathf.Abs(to.x - from.x) + RoadWidth, 1f, Mathf.Abs(to.z - from.z) + RoadWidth);
        return road;
    }

    public void DestroyRoads()
    {
        isRacing = false;
        // Every child is destroyed, so only road pieces should be parented under this object.
        foreach (Transform road in transform)
        {
            Destroy(road.gameObject);
        }
        roadCornerList.Clear();
        for (int i = 0; i < aiCars.Count; i++)
        {
            aiCars[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 倒计时结束，剧情模式发车
    /// </summary>
    public void SureCarStart()
    {
        car.CarStart();
    }

    /// <summary>
    /// 倒计时结束，多人模式发车（续命后再倒计时只重新发玩家的车）
    /// </summary>
    public void MultiSureStart()
    {
        car.CarStart();
        if (!isAIStart)
        {
            isAIStart = true;
            for (int i = 0; i < aiCars.Count; i++)
            {
                aiCars[i].CarStart();
            }
        }
    }

    /// <summary>
    /// 看完广告续命：玩家的车放回路上，重新倒计时发车
    /// </summary>
    public void ContinueGame()
    {
        PutOnRoad(car);
        car.ContinueGame();
        UIManager.Instance.GetPanel(PanelType.GamePanel).OnEnter();
    }

    /// <summary>
    /// 车掉出路面死了（CarControllerAI.CheckDie）：电脑车放回路上接着跑；
    /// 玩家的车在无尽模式直接结算，否则还有续命次数就弹续命，没有就游戏结束
    /// </summary>
    public void MultiAIContinue(CarControllerAI racer)
    {
        // AI cars are put back and restarted at once, with no countdown.
        if (racer != car)
        {
            PutOnRoad(racer);
            racer.ContinueGame();
            racer.CarStart();
        }
        else if (car.gameModel == GameModel.Infinite)
        {
            (UIManager.Instance.GetPanel(PanelType.ClgResultPanel) as ClgResultPanel).ChallengeEnd();
        }
        else if (car.continueTimes > 0)
        {
            // A revive is spent when the offer is shown, before the player chooses.
            car.continueTimes--;
            (UIManager.Instance.GetPanel(PanelType.GamePanel) as GamePanel).DisplayContinuePanel();
        }
        else
        {
            CarGameController.Instance.GameOver();
        }
    }

    /// <summary>
    /// 放回离开路面处所在（或之前）那段 +x 路的开头、拐角之后，车头朝 +x（ContinueGame 摆正）
    /// </summary>
    void PutOnRoad(CarControllerAI racer)
    {
        // Index 0, the start corner, is used when no later +x corner matches.
        int index = 0;
        for (int i = 0; i < roadCornerList.Count; i++)
        {
            Vector3 inside = roadCornerList[i].insidePoint;
            // The track only advances in +x and -z. Keeping the last match therefore picks the
            // latest +x straight whose inside point is at or behind the spot where the car left
            // the road.
            if (roadCornerList[i].turnCornerType == 1 && inside.x <= racer.lastLeavePos.x && inside.z >= racer.lastLeavePos.z)
            {
                index = i;
            }
        }
        racer.gameObject.SetActive(true);
        // Places the car 2 m past the inside point and half a width toward -z. That is the start
        // of the straight, on its centre line.
        racer.transform.position = roadCornerList[index].insidePoint + new Vector3(2f, 0f, -RoadWidth * 0.5f);
        racer.rigid.velocity = Vector3.zero;
    }

    void Update()
    {
        // This runs once per race, because isRacing is cleared before the result coroutine starts.
        if (isRacing && car.isFinish)
        {
            isRacing = false;
            // Rank is 1 plus every active AI car already finished when the player finishes. Two
            // such cars give rank 3.
            int rank = 1;
            for (int i = 0; i < aiCars.Count; i++)
            {
                if (aiCars[i].gameObject.activeSelf && aiCars[i].isFinish)
                {
                    rank++;
                }
            }
            StartCoroutine(ShowResult(rank));
        }
    }

    IEnumerator ShowResult(int rank)
    {
        //等冲线滑行结束
        yield return new WaitForSeconds(1.5f);
        SoundControl.Instance.PlaySound("Victory01");
        if (car.gameModel == GameModel.Story)
        {
            (UIManager.Instance.GetPanel(PanelType.ResultPanel) as ResultPanel).ChallengeSuccess();
        }
        else
        {
            (UIManager.Instance.GetPanel(PanelType.MultiResultPanel) as MultiResultPanel).ChallengeSuccess(rank);
        }
    }
}

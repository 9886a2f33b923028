// The car races' part of the Game scene: the road builder, the player's and computer cars, the race
// camera, scene colours, weather, the endless map, and the race panels' wiring.
using UnityEngine;
using UnityEngine.UI;

public static class CarRaceScene
{
    public static void Build(GameObject scripts, Transform ui)
    {
        CarChallengeControl weather = global::Build.Go("CarChallengeControl").AddComponent<CarChallengeControl>();
        weather.sunLight = global::Build.Go("SunLight").AddComponent<Light>();
        weather.weatherObjs = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            weather.weatherObjs[i] = global::Build.Go(((WeatherType)i).ToString(), weather.transform);
            weather.weatherObjs[i].SetActive(i == 0);
        }

        MapCreater map = global::Build.Go("MapCreater").AddComponent<MapCreater>();
        scripts.GetComponent<CarGameController>().mapCreater = map;
        map.roadPrefab = Host.NewPrefab("Road");
        map.roadPrefab.AddComponent<BoxCollider>();
        map.car = Car<CarController>("Car", weather);
        weather.car = map.car;
        for (int i = 0; i < 3; i++)
        {
            map.aiCars.Add(Car<CarControllerAI>("AICar" + (i + 1), weather));
        }
        map.carCam = global::Build.Go("CarCam").AddComponent<GameCameraFllow>();
        map.carCam.target = map.car.transform;
        Camera cam = map.carCam.gameObject.AddComponent<Camera>();

        map.colorHelper = global::Build.Go("ColorHelper").AddComponent<ColorHelper>();
        map.colorHelper.m_camera = cam;
        map.colorHelper.m_roadMat = Resources.Load<Material>("RoadMat");
        map.colorHelper.m_boxMat = Resources.Load<Material>("BoxMat");
        foreach (string t in new[] { "road_1", "road_2", "road_3" })
        {
            map.colorHelper.roadTextures.Add(Resources.Load<Texture2D>(t));
        }
        map.colorHelper.camColor.AddRange(new[] { new Color(0.5f, 0.8f, 0.9f), Color.white });
        map.colorHelper.roadColor.AddRange(new[] { Color.white, Color.black });

        EndLessMapCreater endless = global::Build.Go("EndLessMapCreater").AddComponent<EndLessMapCreater>();
        endless.prefab = Host.NewPrefab("EndLessMap");
        endless.coins.Add(Pickup<CoinInScene>("Coin"));
        endless.coins.Add(Pickup<DiamondInScene>("Diamond"));
        endless.carRoot = map.car.gameObject;
        endless.carCam = map.carCam;
        endless.carChallenge = weather;

        Panels();
    }

    static T Car<T>(string name, CarChallengeControl weather) where T : CarControllerAI
    {
        GameObject go = global::Build.Go(name);
        go.AddComponent<Rigidbody>();
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = new Vector3(0f, 0.5f, 0f);
        box.size = new Vector3(1.6f, 1f, 3f);
        T car = go.AddComponent<T>();
        car.turnTime = 0.3f;
        car.carChallenge = weather;
        global::Build.Go("Wheel", go.transform).AddComponent<CarWheel>();
        go.SetActive(false);
        return car;
    }

    static GameObject Pickup<T>(string name) where T : Component
    {
        GameObject go = Host.NewPrefab(name);
        go.AddComponent<BoxCollider>().isTrigger = true;
        go.AddComponent<T>();
        return go;
    }

    static T Prefab<T>() where T : Component
    {
        return ((GameObject)Resources.Load("UI/" + typeof(T).Name)).GetComponent<T>();
    }

    // Labels for the pieces that show no text of their own (images, buttons).
    static void Label(Component c, string text)
    {
        global::Build.Text(c.transform, "Text", text);
    }

    static void Panels()
    {
        GamePanel game = Prefab<GamePanel>();
        foreach (Component c in new Component[] { game.continueTimerImg, game.continueTimerTxt, game.continueBtn, game.NoContinue })
        {
            c.transform.SetParent(game.continuePanel.transform, false);
        }
        game.continuePanel.SetActive(false);
        game.continueBtn.onClick.AddPersistentListener(game, "ContinueBtnClick");
        game.NoContinue.onClick.AddPersistentListener(game.continuePanel, "SetActive", "False");
        Label(game.continueBtn, "继续游戏");
        Label(game.NoContinue, "不了");

        ResultPanel result = Prefab<ResultPanel>();
        Label(result.victoryImg, "胜利");
        Label(result.failImg, "失败");
        Label(result.rewardBtn, "领取");
        Label(result.tripleBtn, "三倍领取");
        Label(result.mainBtn, "返回");

        MultiResultPanel multi = Prefab<MultiResultPanel>();
        multi.victoryTxt.text = "胜利";
        multi.failTxt.text = "失败";
        Label(multi.rewardBtn, "领取");
        Label(multi.doubleBtn, "双倍领取");
        Label(multi.mainBtn, "返回");

        ClgResultPanel clg = Prefab<ClgResultPanel>();
        Label(clg.rewardBtn, "领取");
        Label(clg.doubleBtn, "双倍领取");

        BuyClgTimesPanel buy = Prefab<BuyClgTimesPanel>();
        foreach (Button b in new[] { buy.buyBtn, buy.freeBtn, buy.closeBtn })
        {
            b.transform.SetParent(buy.panel, false);
        }
        Label(buy.buyBtn, "10钻石购买");
        Label(buy.freeBtn, "看广告免费");
        Label(buy.closeBtn, "关闭");
    }
}

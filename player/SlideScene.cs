// The slide race part of the Game scene: maps, player, computer racers, props, cameras, its UI and the
// "SoundManger" prefab. It sits at x = -300, away from the car roads.
using System.Collections.Generic;
using Dreamteck.Splines;
using UnityEngine;
using UnityEngine.UI;
using B = Build;

public static class SlideScene
{
    const float X = -300f;
    static readonly Vector3 Start = new Vector3(X, 16, 0), End = new Vector3(X, 6, 200);

    public static void Build(GameObject scripts, Transform ui)
    {
        NameCreater names = scripts.AddComponent<NameCreater>();
        names.nameText = Resources.Load<TextAsset>("Text/NameList");
        names.sensitiveText = Resources.Load<TextAsset>("Text/SensitiveWords");
        B.Fill(B.Prefab("SoundManger").AddComponent<SoundManger>());
        B.Go("SlideCamera").AddComponent<Camera>().tag = "MainCamera";

        GameController gc = B.Go("GameController").AddComponent<GameController>();
        gc.playerSkin = Skin("SkinA", true);
        gc.aiSkins = new[] { gc.playerSkin, Skin("SkinB", false) };

        // The player's follower (rotationCenter) and the player hanging under it.
        SplineFollower pf = Obj("PlayerFollower", null, Start).AddComponent<SplineFollower>();
        pf.autoFollow = false;
        SpeedAddCreat adds = pf.gameObject.AddComponent<SpeedAddCreat>();
        adds.AddPrefab = Host.NewPrefab("SpeedAddProp");
        Box(adds.AddPrefab, "Prop", "Prop", new Vector3(0, -1, 0), Vector3.one * 0.8f);
        GameObject pg = Obj("Player", pf.transform, new Vector3(0, -1, 0));
        pg.AddComponent<Rigidbody>().isKinematic = true;
        Box(pg, "Player", "Character", Vector3.zero, Vector3.one * 0.6f).isTrigger = false;
        B.Go("Skin", pg.transform);
        B.Go("Planer", pg.transform).transform.localScale = Vector3.zero;
        PlayerController player = pg.AddComponent<PlayerController>();
        player.gameController = gc;
        player.rotationCenter = pf.transform;
        player.projector = pg.AddComponent<SplineProjector>();
        player.confettiParticles = B.Go("Confetti", pg.transform).AddComponent<ParticleSystem>();
        player.SpeedAdd = B.Go("SpeedAdd", pg.transform);
        player.SpeedAdd.SetActive(false);
        player.maxAngle = 80;
        player.moveSpeedCoef = 100;
        gc.player = player;
        gc.followers = new[] { pf };
        Obj("MiniCam", null, Start + new Vector3(0, 24, 0)).AddComponent<CameraController>().target = pg.transform;

        // Computer racers: one follower each, the racer as its child 0.
        AIManager ais = B.Go("AIManager").AddComponent<AIManager>();
        ais.initialPercent = 0.02;
        ais.percentStep = 0.03;
        ais.Country = new Sprite[7];
        for (int i = 0; i < ais.Country.Length; i++)
        {
            ais.Country[i] = Resources.Load<Sprite>("flag" + i);
        }
        for (int i = 0; i < 4; i++)
        {
            SplineFollower f = Obj("AI" + i, ais.transform, Start).AddComponent<SplineFollower>();
            GameObject r = Obj("Racer", f.transform, new Vector3(0, -1, 0));
            r.AddComponent<Rigidbody>().isKinematic = true;
            Box(r, "Ai", "Character", Vector3.zero, Vector3.one * 0.6f).isTrigger = false;
            AIController ai = r.AddComponent<AIController>();
            ai.follower = f;
            ai.AiParent = f.transform;
            ai.nameText = B.Text(r.transform, "Name");
            ai.Effect = B.Go("Effect", r.transform);
            ai.skinParent = B.Go("Skin", r.transform).transform;
            ai.CountryImage = B.Add<Image>(r.transform, "Flag");
            ai.angleSmooth = 2;
            ai.boostSpeed = 15;
            ai.smooth = 0.05f;
            AiLogic logic = r.AddComponent<AiLogic>();
            logic.rankText = B.Text(r.transform, "Rank");
            logic.Aigravity = i;
            ais.aIControllers.Add(ai);
        }

        // Stones along the route.
        Creat creat = B.Go("Creat").AddComponent<Creat>();
        creat.follwer = creat.gameObject.AddComponent<SplineFollower>();
        creat.follwer.autoFollow = false;
        GameObject stone = Host.NewPrefab("Stone");
        Box(stone, "Stone", "Prop", new Vector3(0, -1, 0), new Vector3(1, 1.4f, 1));
        stone.AddComponent<Animator>();
        stone.AddComponent<StoneBroken>().state = StoneState.center;
        creat.StonePropPrefab = new[] { stone };

        CameraCtrl cam = B.Go("CameraCtrl").AddComponent<CameraCtrl>();
        cam.menuTransform = Shot("MenuShot", cam.transform, Start + new Vector3(10, 8, -12), Start);
        cam.waitTransform = Shot("WaitShot", cam.transform, Start + new Vector3(0, 3, -7), Start + Vector3.forward * 10);
        cam.cameraFollower = Obj("CamRun", cam.transform, Start).AddComponent<SplineFollower>();
        cam.cameraFollower.autoFollow = false;
        cam.runFollowerTransform = cam.cameraFollower.transform;
        Obj("Anchor", cam.runFollowerTransform, new Vector3(0, 3, -7)).transform.localEulerAngles = new Vector3(15, 0, 0);
        cam.flyFollowerTransform = B.Go("CamFly", cam.transform).transform;
        Obj("Anchor", cam.flyFollowerTransform, new Vector3(0, 3, -7)).transform.localEulerAngles = new Vector3(15, 0, 0);
        SplineComputer dollyPath = B.Go("CamPath").AddComponent<SplineComputer>();
        dollyPath.SetPoints(new[] { new SplinePoint(End + new Vector3(8, 2, -14)), new SplinePoint(End + new Vector3(8, 0, 6)) });
        cam.closeUpFollower = cam.swimPoolFollower = B.Go("CamDolly", cam.transform).AddComponent<SplineFollower>();
        cam.closeUpFollower.computer = dollyPath;
        cam.closeUpFollower.autoFollow = false;
        cam.closeUpTransform = cam.closeUpFollower.transform;
        cam.swimPoolTransform = Shot("PoolShot", cam.transform, End + new Vector3(0, 6, 25), End);
        cam.swimPoolAnchor1 = Obj("PoolPivot", cam.transform, End + new Vector3(0, -1, 8)).transform;
        cam.swimPoolAnchor2 = Obj("PoolEye", cam.swimPoolAnchor1, new Vector3(0, 3, -8)).transform;
        cam.playerFollower = pf;
        cam.playerTrans = pg.transform;

        MapManager maps = B.Go("MapManager").AddComponent<MapManager>();
        maps.maps = new[] { Map("Slide1", 0), Map("Slide2", 12) };
        GameObject arch = Host.NewPrefab("Arch");
        maps.themes = new[] { new ThemeInfo { start = arch, finish = arch, startPosition = Vector3.up, finishPosition = Vector3.up } };
        maps.themeStartParent = Obj("ThemeStart", null, Start).transform;
        maps.themeFinishParent = Obj("ThemeFinish", null, End).transform;
        maps.RunFollowTrans = cam.cameraFollower;
        maps.PathProjector = player.projector;
        maps.PlayerFollower = pf;
        maps.aIManager = ais;
        maps.creat = creat.follwer;
        maps.gameController = gc;

        // UI: menu with the name panel, HUD, revive, game over, rank board, kill tip.
        List<Text> coins = new List<Text>();
        gc.menuUI = B.Go("SlideMenu", ui, true);
        coins.Add(B.Text(gc.menuUI.transform, "Coins"));
        B.Button(gc.menuUI.transform, "StartBtn", gc, "StartRace");
        NamePanel np = B.Go("NamePanel", gc.menuUI.transform, true).AddComponent<NamePanel>();
        np.inputField = B.Add<InputField>(np.transform, "NameInput");
        Text label = B.Text(np.inputField.transform, "Text");
        np.inputField.onValueChanged.AddListener(v => label.text = v);
        B.Button(np.transform, "OkBtn", np, "Submit");
        B.Button(np.transform, "RandomBtn", np, "RandomName");

        gc.gameUI = B.Go("SlideHUD", ui, true);
        coins.Add(B.Text(gc.gameUI.transform, "Coins"));
        gc.uiProgress = B.Fill(B.Add<UIProgress>(gc.gameUI.transform, "Progress"));
        Object.DestroyImmediate(gc.uiProgress.FirstTransfrom.gameObject); // no leader yet
        gc.uiProgress.StartPoint.transform.localPosition = new Vector3(-400, 0, 0);
        gc.uiProgress.EndPoint.transform.localPosition = new Vector3(400, 0, 0);
        gc.coinsTexts = coins.ToArray();

        gc.uiRevive = B.Add<UIGameRevive>(ui, "SlideRevive");
        gc.uiRevive.reviveBtn = B.Button(gc.uiRevive.transform, "ReviveBtn", gc.uiRevive, "ReviveBtnClick").transform;
        gc.uiRevive.jumpBtn = B.Button(gc.uiRevive.transform, "JumpBtn", gc.uiRevive, "JumpBtnClick").gameObject;
        B.Fill(gc.uiRevive);

        gc.uiGameOver = B.Fill(B.Add<UIGameOver>(ui, "SlideOver"));
        B.Button(gc.uiGameOver.transform, "BackBtn", gc, "SetMenu");

        // The board lists rows only (UIRank reads every child); tapping the board goes back to the menu.
        gc.uiRank = B.Add<UIRank>(ui, "SlideRank");
        gc.uiRank.gameObject.AddComponent<Image>();
        gc.uiRank.gameObject.AddComponent<Button>().onClick.AddPersistentListener(gc, "SetMenu");
        for (int i = 0; i < 5; i++)
        {
            B.Fill(B.Add<UIRankItem>(gc.uiRank.transform, "Row" + i)).gameObject.AddComponent<Animator>();
        }
        gc.killTip = B.Go("SlideKill", ui, true);
    }

    static GameObject Obj(string name, Transform parent, Vector3 pos)
    {
        GameObject go = B.Go(name, parent);
        go.transform.localPosition = pos;
        return go;
    }

    static Transform Shot(string name, Transform parent, Vector3 pos, Vector3 look)
    {
        Transform t = Obj(name, parent, pos).transform;
        t.LookAt(look);
        return t;
    }

    static BoxCollider Box(GameObject go, string tag, string layer, Vector3 center, Vector3 size)
    {
        go.tag = tag;
        go.layer = LayerMask.NameToLayer(layer);
        BoxCollider c = go.AddComponent<BoxCollider>();
        c.isTrigger = true;
        c.center = center;
        c.size = size;
        return c;
    }

    // A racer skin: Animator on the root; the crown is Body/Character_Pelvis or CrownShow's Crown.
    static GameObject Skin(string name, bool pelvis)
    {
        GameObject skin = Host.NewPrefab(name);
        Transform body = B.Go("Body", skin.transform).transform;
        skin.AddComponent<Animator>();
        GameObject crown = B.Go(pelvis ? "Character_Pelvis" : "Crown", pelvis ? body : skin.transform);
        if (!pelvis)
        {
            skin.AddComponent<CrownShow>().Crown = crown;
        }
        return skin;
    }

    // A map: the spline (bent sideways by `bend` in the middle), Road triggers along it every 10 m,
    // the finish line, the pool (child 0 = water surface) and the sea below.
    static GameObject Map(string name, float bend)
    {
        GameObject map = Host.NewPrefab(name);
        B.Go("Mesh", map.transform);
        SplineComputer spline = map.AddComponent<SplineComputer>();
        List<SplinePoint> pts = new List<SplinePoint>();
        for (int i = 0; i <= 4; i++)
        {
            pts.Add(new SplinePoint(Vector3.Lerp(Start, End, i / 4f) + Vector3.right * (i == 1 || i == 2 ? bend : 0)));
        }
        spline.SetPoints(pts.ToArray());
        for (int i = 0; i < 20; i++)
        {
            Vector3 a = spline.Evaluate(i / 20.0).position, b = spline.Evaluate((i + 1) / 20.0).position;
            Vector3 size = new Vector3(Mathf.Abs(b.x - a.x) + 4, Mathf.Abs(b.y - a.y) + 3.5f, Mathf.Abs(b.z - a.z) + 1);
            Box(Obj("Road" + i, map.transform, (a + b) / 2 + new Vector3(0, -0.6f, 0)), "Road", "Road", Vector3.zero, size);
        }
        Box(Obj("FinishLine", map.transform, spline.Evaluate(0.95).position), "Finish_Line", "Default", Vector3.zero, new Vector3(8, 6, 1));
        GameObject pool = Obj("Pool", map.transform, End + new Vector3(0, -4, 5));
        Box(pool, "Finish_Water", "Water", Vector3.zero, new Vector3(14, 4, 24));
        Obj("Surface", pool.transform, Vector3.up);
        Box(Obj("Sea", map.transform, new Vector3(X, 0, 100)), "Death_Sea", "Water", new Vector3(0, -5, 0), new Vector3(300, 10, 400));
        return map;
    }
}

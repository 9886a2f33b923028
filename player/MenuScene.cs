// The car game's menu part of the Game scene: the "Scripts" object with the game's singletons, the
// car preview, and the UI prefabs that UIManager loads as "UI/<PanelType>".
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class MenuScene
{
    public static void Build(GameObject scripts, Transform ui)
    {
        scripts.AddComponent<GameData>();
        scripts.AddComponent<RedPointManager>();
        scripts.AddComponent<BuyCarManager>();
        CarGameController game = scripts.AddComponent<CarGameController>();
        game.guidePanel = global::Build.Add<GuidePanel>(ui, "GuidePanel");
        game.GuidePanelB = global::Build.Add<GuidePanelB>(ui, "GuidePanelB");
        game.guidePanel.hand = global::Build.Go("hand", game.guidePanel.transform, true).transform;
        game.GuidePanelB.hand = global::Build.Go("hand", game.GuidePanelB.transform, true).transform;
        game.guidePanel.gameObject.SetActive(false);
        game.GuidePanelB.gameObject.SetActive(false);
        game.previewCam = global::Build.Go("PreviewCam").AddComponent<PreviewCam>();
        game.carPreview = global::Build.Go("CarPreview");
        Transform light = global::Build.Go("CarLight", game.carPreview.transform).transform;
        global::Build.Go("Front1", light);
        global::Build.Go("Front2", light);
        global::Build.Go("Smoke", light).AddComponent<ParticleSystem>().gameObject.SetActive(false);
        game.carPreview.SetActive(false);

        TipManager tips = global::Build.Go("TipManager", ui, true).AddComponent<TipManager>();
        tips.tipManeger = global::Build.Prefab("Tip", true);
        global::Build.Text(tips.tipManeger.transform, "Text");

        foreach (PanelType t in Enum.GetValues(typeof(PanelType)))
        {
            Panel(t);
        }
        MainPanel();
        TaskPanel();
    }

    // The panel prefab "UI/<t>": its component with a child for each UI piece its fields name.
    public static GameObject Panel(PanelType t)
    {
        GameObject go = global::Build.Prefab("UI/" + t, true);
        global::Build.Fill(go.AddComponent(typeof(BasePanel).Assembly.GetType(t.ToString())));
        return go;
    }

    static void MainPanel()
    {
        MainPanel main = Panel(PanelType.MainPanel).GetComponent<MainPanel>();
        foreach (PanelType t in new[] { PanelType.ShopPanel, PanelType.TaskPanel, PanelType.SettingPanel, PanelType.SelectCarPanel, PanelType.UpSpeedPanel, PanelType.TimePropPanel, PanelType.SuperAirBag, PanelType.CurrencyPanel, PanelType.FastSpeedPanel, PanelType.TryCarPanel })
        {
            global::Build.Button(main.transform, t.ToString() + "Btn", main, "OpenPanel", t.ToString());
        }
        global::Build.Button(main.awardRoot.transform, "AirBagBtn", main, "OpenPanel", PanelType.AirBagPanel.ToString());
        global::Build.Button(main.transform, "StoryBtn", main, "StartStory");
        global::Build.Button(main.transform, "MultiBtn", main, "StartMulti");
        global::Build.Button(main.transform, "ChallengeBtn", main, "StartChallenge");

        SlotPanel slots = global::Build.Add<SlotPanel>(main.transform, "SlotPanel");
        slots.slotRoot = global::Build.Go("slotRoot", slots.transform, true).transform;
        slots.mergeEffect = global::Build.Add<ParticleSystem>(slots.transform, "mergeEffect");
        slots.slotItem = global::Build.Add<SlotItem>(slots.transform, "Slot");
        slots.slotItem.gameObject.AddComponent<Image>();
        slots.slotItem.gameObject.AddComponent<Button>();
        slots.slotItem.carItemUI = global::Build.Fill(global::Build.Add<CarItemUI>(slots.slotItem.transform, "carItemUI"));
        slots.slotItem.gameObject.SetActive(false);
    }

    static void TaskPanel()
    {
        TaskPanel task = Panel(PanelType.TaskPanel).GetComponent<TaskPanel>();
        task.missionIcons = new[] { "icon_merge", "icon_video", "icon_car" }.Select(n => Resources.Load<Sprite>(n)).ToArray();
        task.missionItem = Row(task.transform, "missionItem");
        task.achieveItem = Row(task.transform, "achieveItem");
    }

    static MissionItem Row(Transform parent, string name)
    {
        MissionItem row = global::Build.Fill(global::Build.Add<MissionItem>(parent, name));
        row.gameObject.SetActive(false);
        return row;
    }
}

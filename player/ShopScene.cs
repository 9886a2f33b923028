// The menu panels' rows, templates and OnClick entries: shop, upgrade / new car / lucky merge, idle
// income, gifts and tasks (prefabs registered by MenuScene).
using UnityEngine;
using UnityEngine.UI;
using B = Build;

public static class ShopScene
{
    public static void Build(GameObject scripts, Transform ui)
    {
        MainPanel main = Panel<MainPanel>(PanelType.MainPanel);
        Label(main.taskTip, "!");
        main.transform.Find("TimePropPanelBtn").SetParent(main.timePropBtn.transform, false);

        ShopPanel shop = Panel<ShopPanel>(PanelType.ShopPanel);
        ShopCarItem car = Template<ShopCarItem>(shop.shopCarItem);
        car.canBuy.onClick.AddPersistentListener(car, "Buy");
        Label(car.adBuy, "免费");
        car.adBuy.AddComponent<Button>().onClick.AddPersistentListener(car, "Buy");
        Label(car.canNotBuy, "未解锁");
        Boxed(car.diamondPrice, car.canBuy.transform);
        Boxed(car.coinPrice, car.canBuy.transform);
        Boxed(car.recducePrice, car.transform);
        ShopItemItem card = Template<ShopItemItem>(shop.shopItemItem);
        card.UnlockBtn.AddComponent<Button>().onClick.AddPersistentListener(card, "Buy");
        card.price.transform.SetParent(card.UnlockBtn.transform, false);
        Label(card.LockedBtn, "未解锁");
        Label(card.UnLocked, "已拥有");

        Panel<NewCarPanel>(PanelType.NewCarPanel).diamondReward.AddComponent<Text>();

        CritPanel crit = Panel<CritPanel>(PanelType.CritPanel);
        crit.panel.SetParent(crit.panelBg.transform, false);
        foreach (Component c in new Component[] { crit.nowImg, crit.targetImg, crit.nowTxt, crit.targetTxt })
        {
            c.transform.SetParent(crit.panel, false);
        }
        B.Button(crit.panel, "GetBtn", crit, "GetBtnClick");
        crit.panelBg.gameObject.SetActive(false);

        TimePropPanel time = Panel<TimePropPanel>(PanelType.TimePropPanel);
        for (int i = 1; i <= 3; i++)
        {
            B.Button(time.panel, "BuyBtn" + i, time, "BuyBtn" + i + "Click");
        }

        AirBagPanel bag = Panel<AirBagPanel>(PanelType.AirBagPanel);
        Label(bag.CarX4, "2辆4级车");
        Label(bag.SpeedUpX5, "5倍加速");

        TaskPanel task = Panel<TaskPanel>(PanelType.TaskPanel);
        foreach (MissionItem row in new[] { task.missionItem, task.achieveItem })
        {
            row.GetBtnObj.onClick.AddPersistentListener(row, "GetBtnClick");
            Label(row.getedTxt, "已领取");
            row.getedTxt.SetActive(false);
        }
    }

    static T Panel<T>(PanelType t) where T : Component
    {
        return ((GameObject)Resources.Load("UI/" + t)).GetComponent<T>();
    }

    // A hidden row template on the object Fill made, with a child for each of its pieces.
    static T Template<T>(GameObject go) where T : Component
    {
        go.SetActive(false);
        return B.Fill(go.AddComponent<T>());
    }

    static Text Label(GameObject go, string text)
    {
        return B.Text(go.transform, "Text", text);
    }

    // The row shows or hides a price through its parent.
    static void Boxed(Text t, Transform parent)
    {
        Transform box = B.Go(t.name + "Box", parent, true).transform;
        t.transform.SetParent(box, false);
    }
}

// The menu panels' part of the Game scene: select car, settings, try car, red dots, the test
// settings, the prize wheel.
using UnityEngine;
using UnityEngine.UI;
using B = Build;

public static class PanelsScene
{
    public static void Build(GameObject scripts, Transform ui)
    {
        SelectCar();
        SettingPanel set = Load<SettingPanel>("SettingPanel");
        B.Text(set.SoundClose.transform, "Text", "声音已关闭");
        TryCar();
        MainPanel main = Load<MainPanel>("MainPanel");
        B.Text(main.shopPoint.transform, "dot", "●");
        B.Text(main.lotteryPoint.transform, "dot", "●");

        GameTestSetting test = B.Fill(B.Go("GameTestSetting", ui, true).AddComponent<GameTestSetting>());
        foreach (Component c in new Component[] { test.okBtn, test.closeBtn, test.coinInput, test.diamondInput, test.maxCarInput, test.maxLevelInput, test.FlyBtn })
        {
            c.transform.SetParent(test.testSettingPanel.transform, false);
        }
        test.testSettingPanel.SetActive(false);

        RotateSelfPro wheel = B.Go("RotateSelfPro", ui, true).AddComponent<RotateSelfPro>();
        wheel.zhizhen = B.Go("zhizhen", ui, true).transform;
    }

    static T Load<T>(string panel) where T : Component
    {
        return ((GameObject)Resources.Load("UI/" + panel)).GetComponent<T>();
    }

    static void SelectCar()
    {
        SelectCarPanel p = Load<SelectCarPanel>("SelectCarPanel");
        SelectItem item = p.itemCopy.AddComponent<SelectItem>();
        item.recttrans = (RectTransform)item.transform;
        B.Fill(item);
        p.itemCopy.SetActive(false);
        p.content.anchoredPosition = new Vector2(-540, 0);
        ScrollRect scroll = p.panel.gameObject.AddComponent<ScrollRect>();
        scroll.content = p.content;
        scroll.vertical = false;
        p.conditionTxt.text = "合成更高等级的车解锁";
        p.currentUsedTxt.text = "使用中";
    }

    static void TryCar()
    {
        TryCarPanel p = Load<TryCarPanel>("TryCarPanel");
        p.panel.SetParent(p.panelBg.transform, false);
        foreach (Component c in new Component[] { p.Img, p.FreeBtn, p.ChangeBtn })
        {
            c.transform.SetParent(p.panel, false);
        }
        p.FreeBtn.onClick.AddPersistentListener(p, "FreeBtnClick");
        p.ChangeBtn.onClick.AddPersistentListener(p, "ChangeTryCar");
        B.Button(p.panel, "CloseBtn", p, "Close");
    }
}

/*
 * Provides a hidden test panel where coin, diamond, car level and current level values can be
 * typed in and written into GameData. Start wires the buttons and starts a coroutine that, after
 * one second, shows the entry button only when TJCfg.testPrice is positive. Opening the panel
 * clears every field. Confirming checks all filled fields first, then clamps and writes each one,
 * saves, and refreshes the coin display and the level text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class GameTestSetting : MonoBehaviour
{
    UIManager uimng;
    public UIManager UIMng
    {
        get
        {
            // Fetched on the first read and reused after that, so later reads skip
            // UIManager.Instance.
            if (uimng == null)
            {
                uimng = UIManager.Instance;
            }
            return uimng;
        }
    }
    public Button TestSettingBtn;
    public Button okBtn;
    public Button closeBtn;
    public InputField coinInput;
    public InputField diamondInput;
    public InputField maxCarInput;
    public InputField maxLevelInput;
    public GameObject testSettingPanel;
    public Button FlyBtn;
    // Start is called before the first frame update
    void Start()
    {
        // Hidden at start so it stays off until GetTestState checks the test setting one second
        // later.
        TestSettingBtn.gameObject.SetActive(false);
        TestSettingBtn.onClick.AddListener(TestSettingBtnClick);
        okBtn.onClick.AddListener(OkBtnClick);
        closeBtn.onClick.AddListener(CloseBtnClick);
        FlyBtn.onClick.AddListener(Fly);
        StartCoroutine(GetTestState());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Fly()
    {
        PlayerController._Instance.parentFollower.SetPercent(0.95f, false);
    }

    public void OkBtnClick()
    {
        // Edits are refused while the guide is running, meaning isGuide is below 2 and the Guide
        // flag is "1".
        if (CarGameController.Instance.isGuide < 2 && GameData.Instance.waterParkMessage.Guide == "1")
        {
            TipManager.ins.ShowText("请完成新手引导");
            return;
        }
        // With every field empty nothing is written, and the else branch shows the refusal tip.
        if (coinInput.text != "" || diamondInput.text != "" || maxCarInput.text != "" || maxLevelInput.text != "")
        {
            // A filled field that is not a number refuses the whole setting before any is written.
            if ((coinInput.text != "" && !double.TryParse(coinInput.text, out _)) || (diamondInput.text != "" && !decimal.TryParse(diamondInput.text, out _))
                || (maxCarInput.text != "" && !int.TryParse(maxCarInput.text, out _)) || (maxLevelInput.text != "" && !int.TryParse(maxLevelInput.text, out _)))
            {
                TipManager.ins.ShowText("非法参数设置");
                return;
            }
            if (coinInput.text != "")
            {
                double _coin = double.Parse(coinInput.text);
                // Coins above 1e19 are capped, so "5e20" is stored as 1e19.
                if (_coin > 1e+19)
                {
                    _coin = 1e+19;
                }
                GameData.Instance.coinNum = _coin;
            }
            if (diamondInput.text != "")
            {
                GameData.Instance.diamondsNum = decimal.Parse(diamondInput.text);              
            }
            if (maxCarInput.text != "")
            {
                int _maxCar = int.Parse(maxCarInput.text);
                // Car level is kept within 1..MaxLevel; with MaxLevel 30, "0" becomes 1 and "45"
                // becomes 30.
                if(_maxCar <= 0)
                {
                    _maxCar = 1;
                }
                if (_maxCar >= GameData.Instance.MaxLevel)
                {
                    _maxCar = GameData.Instance.MaxLevel;
                }
                GameData.Instance.maxCarLevel = _maxCar;
            }
            if (maxLevelInput.text != "")
            {
                int _maxLevel = int.Parse(maxLevelInput.text);
                // Level is kept within 1..3000, so "-5" becomes 1 and "5000" becomes 3000.
                if (_maxLevel <= 0)
                {
                    _maxLevel = 1;
                }
                if (_maxLevel >= 3000)
                {
                    _maxLevel = 3000;
                }
                GameData.Instance.currentLevelID = _maxLevel;
            }
            // Saved once after all fields are written; then the coin value is sent as event data
            // and the main panel's level text is redrawn.
            GameData.Instance.SaveData();
            CarGameController.EventDispatcher.DispatchEvent("event_updatecoin", GameData.Instance.coinNum);
            ((MainPanel)UIMng.GetPanel(PanelType.MainPanel)).UpdateLevelTxt();
            TipManager.ins.ShowText("设置成功");
        }
        else
        {
            TipManager.ins.ShowText("非法参数设置");
        }
    }

    public void TestSettingBtnClick()
    {
        testSettingPanel.SetActive(true);
        // Fields are emptied on each opening, so pressing OK without typing reaches the refusal
        // branch.
        coinInput.text = "";
        diamondInput.text = "";
        maxCarInput.text = "";
        maxLevelInput.text = "";
    }

    public void CloseBtnClick()
    {
        testSettingPanel.SetActive(false);
    }

    IEnumerator GetTestState()
    {
        yield return new WaitForSeconds(1f);
        if (TJCfg.testPrice > 0)
        {
            TestSettingBtn.gameObject.SetActive(true);
        }
        else
        {
            TestSettingBtn.gameObject.SetActive(false);
        }
    }
}

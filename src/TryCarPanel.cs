/*
 * Offers the player a random car to try in exchange for watching an ad. Each OnEnter pops the
 * dialog in and calls ChangeTryCar, which counts calls, may show an interstitial ad depending on
 * the counter and the channel, then picks a car a random 1 to 19 levels above the player's highest
 * and shows its sprite. FreeBtnClick shows a rewarded ad. On success it marks the skin change and
 * passes the car to the preview with true; on failure it shows a tip and previews with false.
 * Closing resets FillTurn and hides the backdrop after the shrink.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TryCarPanel : BasePanel
{
    CarGameController gameController;
    /// <summary>
    /// Cached lazily so CarGameController.Instance is looked up once.
    /// </summary>
    public CarGameController GameContrl
    {
        get
        {
            if (gameController == null)
            {
                gameController = CarGameController.Instance;
            }
            return gameController;
        }
    }
    public Image panelBg;
    public Transform panel;
    public Image Img;
    public Button FreeBtn;
    public Button ChangeBtn;

    
    CarItem tryCar;
    int Changenum;
    public override void OnEnter()
    {
        panelBg.gameObject.SetActive(true);
        panelBg.color = new Color(0, 0, 0, 0);
        panel.localScale = Vector3.zero;
        panelBg.DOFade(0.9f, 0.2f);
        panel.DOScale(1, 0.2f).SetUpdate(true).SetEase(Ease.OutBack);
        ChangeTryCar();

    }
    public override void OnExit()
    {
        // FillTurn is reset on every close, including both ad outcomes in FreeBtnClick.
        GameController.Instance.FillTurn = 0;
        panelBg.DOFade(0, 0.2f);
        panel.DOScale(0, 0.2f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(() =>
            {
                panelBg.gameObject.SetActive(false);
            }
        );

        
    }

    public void Close()
    {
        OnExit();
    }

    public void FreeBtnClick()
    {
        // OnExit runs before the preview update in both branches.
        TJADHelp.ShowIncent((ok) =>
        {
            if (ok)
            {
                Debug.Log("免费适用");
                TGAnalyzeEventHelp.AnalyzeEvent("adskin",null);
                GameController.Instance.IsChangeSkin = true;
                OnExit();
                GameContrl.UpdataCarPreView(tryCar,true);
            }
            else
            {
                Debug.Log("免费适用失败");
                OnExit();
                TipManager.ins.ShowText("暂无广告");
                GameContrl.UpdataCarPreView(tryCar, false);
                GameController.Instance.IsChangeSkin = false;
            }
            
        });

    }
    public void ChangeTryCar()
    {
        // Threshold 3 on "4399": call 3 is odd so nothing happens; call 4 is even, so the counter
        // resets and an ad shows. On "haoyou" the counter resets with no ad. Other channels reset
        // and show an ad on reaching the threshold.
        Changenum++;
        // The threshold is parsed from config on every call; non-numeric text makes int.Parse
        // throw.
        if (Changenum >= int.Parse(GameData.Instance.waterParkMessage.changeNum))
        {
            if (TJApp.channel == "haoyou")
            {
                Changenum = 0;
            }                
            else if (TJApp.channel == "4399")
            {
                if (Changenum%2 == 0)
                {
                    Changenum = 0;
                    TJADHelp.ShowNormal();
                }
                    
            }                
            else
            {
                Changenum = 0;
                TJADHelp.ShowNormal();
            }            
        }


        GameController.Instance.tryIndex = Random.Range(1, 20);
        tryCar = SlotManager.Instance.GetCarItemById(Mathf.Clamp(GameData.Instance.maxCarLevel + GameController.Instance.tryIndex, 1, 50));
        // Random.Range with int arguments excludes the maximum, so tryIndex is 1 to 19. The car id
        // is clamped to 1..50: max level 45 plus 10 gives 55, clamped to 50.
        GameController.Instance.currentCar = tryCar;

        //读取本地图片内存
        Img.sprite = Resources.Load<Sprite>(tryCar.SpritePath);
        // Native size is taken before the fixed 2.3 scale, so every sprite is enlarged from its
        // own pixel size.
        Img.SetNativeSize();
        Img.transform.localScale = new Vector3(2.3f, 2.3f, 2.3f);

        TGAnalyzeEventHelp.AnalyzeEvent("changeskin", null);

    }
}

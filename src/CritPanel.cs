/*
 * Popup comparing two cars, the current ID and the target ID, with sprites loaded from the paths
 * SlotManager gives for each. TriggerCritCar fills it and animates it in, and GetBtnClick logs an
 * event and animates it out. Only panelBg's object is toggled, not the panel's own. The banner is
 * shown through TJADHelp only when TJCfgCanShowAD allows it, and on exit it is removed before
 * ShowNormal is called.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CritPanel : BasePanel
{
    GameController gameController;
    /// <summary>
    /// Fetches GameController.Instance on first use and caches it.
    /// </summary>
    public GameController GameContrl
    {
        get
        {
            if (gameController == null)
            {
                gameController = GameController.Instance;
            }
            return gameController;
        }
    }
    public Image panelBg;
    public Transform panel;
    public Image nowImg;
    public Image targetImg;
    public Text nowTxt;
    public Text targetTxt;

    CarItem nowItem;
    CarItem targetItem;

    public override void OnEnter()
    {
        panelBg.gameObject.SetActive(true);
        panelBg.color = new Color(0f, 0f, 0f, 0f);
        panel.localScale = Vector3.zero;

        panelBg.DOFade(0.9f, 0.2f);
        panel.DOScale(1, 0.2f).SetEase(Ease.OutBack).SetUpdate(true);
    }

    public override void OnExit()
    {
        panelBg.DOFade(0, 0.2f);
        panel.DOScale(0, 0.2f).SetEase(Ease.InBack).SetUpdate(true).OnComplete(() =>
        {
            panelBg.gameObject.SetActive(false);
        });
        TJADHelp.RemoveBanner();
        TJADHelp.ShowNormal();
    }

    public void GetBtnClick()
    {
        MrAdManager.Event("zhenjing");
        OnExit();
    }

    public void TriggerCritCar(int currentCarId,int targetCarId)
    {
        SoundControl.Instance.PlaySound("Victory01");
        OnEnter();

        nowItem = SlotManager.Instance.GetCarItemById(currentCarId);
        targetItem = SlotManager.Instance.GetCarItemById(targetCarId);

        nowImg.sprite =Resources.Load<Sprite>(nowItem.SpritePath);
        nowImg.SetNativeSize();
        // Labels use the raw ID, so ID 7 shows as "Lv7".
        nowTxt.text = "Lv" + currentCarId;

        targetImg.sprite = Resources.Load<Sprite>(targetItem.SpritePath);
        targetImg.SetNativeSize();
        targetTxt.text = "Lv" + targetCarId;
        if(TJCfgHelp.TJCfgCanShowAD())
        {
            TJADHelp.ShowDownBanner();
        }
    }
}

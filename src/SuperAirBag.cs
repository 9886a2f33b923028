/*
 * Gift popup whose free button plays a rewarded ad and, if the ad completes, grants a car through
 * AddFreeCar(6, 1). Opening and closing follow the fade-and-scale pattern of the other popups,
 * with Closing blocking button presses during the close tween.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SuperAirBag : BasePanel
{
	public Button freeBtn;
	public Button closeBtn;
	private CanvasGroup CG;
	public Transform panelRoot;
	private bool Closing = false;
	private void Awake()
	{
		closeBtn.onClick.AddListener(CloseBtnClick);
		freeBtn.onClick.AddListener(FreeBtnClick);
	}

	void CloseBtnClick()
	{
		SoundControl.Instance.PlaySoundUI("umenucl01");
		OnExit();
	}

	public override void OnEnter()
	{
		SoundControl.Instance.PlaySoundUI("level_up");
		gameObject.SetActive(true);
		panelRoot.localScale = Vector3.zero;
		CG = gameObject.GetOrAddComponent<CanvasGroup>();
		CG.DOKill();
		CG.alpha = 0;
		CG.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
		panelRoot.DOScale(Vector3.one, 0.2f).SetUpdate(true).SetEase(Ease.OutBack);
		Closing = false;
		TJADHelp.ShowDownBanner();
	}

	public override void OnExit()
	{
		if (Closing)
		{
			return;
		}

		Closing = true;
		CG.DOKill();
		CG.DOFade(0, 0.2f).SetUpdate(true).SetEase(Ease.InBack);
		// The panel is deactivated only when the shrink finishes, so it stays visible while it
		// animates out.
		panelRoot.DOScale(Vector3.zero, 0.2f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(() =>
		{
			gameObject.SetActive(false);
			Closing = false;
		});
		TJADHelp.RemoveBanner();
	}

	void RewardBtnClick()
	{
		if (Closing)
		{
			return;
		}

		if (GameData.Instance.diamondsNum < 4)
		{
			TipManager.ins.ShowText("钻石不足");
			return;
		}

		GameData.Instance.diamondsNum -= 4;
		CarGameController.Instance.AddFreeCar(6, 1);
		CarGameController.EventDispatcher.DispatchEvent<double>("event_updatecoin", GameData.Instance.coinNum);
		SoundControl.Instance.PlaySoundUI("GetAward");
		OnExit();
		MrAdManager.Event("dio_gift", "", "");
	}

	void FreeBtnClick()
	{
		// Stops a press made during the close tween from starting another ad.
		if (Closing)
		{
			return;
		}
		// The result arrives in a callback. The popup closes either way, and only a successful ad
		// grants the car and logs the event.
		TJADHelp.ShowIncent((ok) =>
		{
			if (ok)
			{
				SoundControl.Instance.PlaySoundUI("GetAward");
				CarGameController.Instance.AddFreeCar(6, 1);
				OnExit();
				MrAdManager.Event("ad_gift", "", "");
			}
			else
			{
				OnExit();
				TipManager.ins.ShowText("暂无广告");
			}
		});
	}
}

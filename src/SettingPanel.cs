/*
 * Settings popup with a single sound toggle. GameData.SoundOpen holds 0 for sound on and 1 for
 * off; ChangeSound flips it, moves the switch knob, and starts or stops the music to match.
 * OnEnter and OnExit share the Closing flag and the CanvasGroup, so OnExit must follow an OnEnter.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SettingPanel : BasePanel
{
	public Button closeBtn;
	public Button changeSound;
	public GameObject soundOpen;
	private RectTransform soundOpenTrans;
	public GameObject SoundClose;
	private CanvasGroup CG;
	public Transform panelRoot;
	private bool Closing = false;
	private void Awake()
	{
		soundOpenTrans = soundOpen.GetComponent<RectTransform>();
		closeBtn.onClick.AddListener(CloseBtnClick);
		changeSound.onClick.AddListener(ChangeSound);
	}

	void CloseBtnClick()
	{
		SoundControl.Instance.PlaySoundUI("umenucl01");
		OnExit();
	}

	public override void OnEnter()
	{
		gameObject.SetActive(true);
		SyncSoundBtnState();
		panelRoot.localScale = Vector3.zero;
		CG = gameObject.GetOrAddComponent<CanvasGroup>();
		// Kills a running fade and close scale so reopening mid-close starts again from transparent
		// and the close cannot hide the panel.
		CG.DOKill();
		panelRoot.DOKill();
		CG.alpha = 0;
		CG.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
		panelRoot.DOScale(Vector3.one, 0.2f).SetUpdate(true).SetEase(Ease.OutBack);
		Closing = false;
		TJADHelp.ShowDownBanner();
	}

	public void SyncSoundBtnState()
	{
		// A value of 0 slides the knob to -70 and hides the off marker; any other value slides it
		// to 70 and shows the marker.
		if (GameData.SoundOpen == 0)
		{
			soundOpenTrans.DOAnchorPosX(-70, 0.2f).SetEase(Ease.OutBack);
			SoundClose.SetActive(false);
		}
		else
		{
			soundOpenTrans.DOAnchorPosX(70, 0.2f).SetEase(Ease.OutBack);
			SoundClose.SetActive(true);
		}
	}

	public void ChangeSound()
	{
		// Subtracting from 1 toggles the value between 0 and 1.
		GameData.SoundOpen = 1 - GameData.SoundOpen;
		SyncSoundBtnState();
		SoundControl.Instance.PlaySoundUI("umenucl01");
		if (GameData.SoundOpen == 0)
		{
			SoundControl.Instance.PlaySoundBG("bensound-dance");
			SoundManger.Instance.openSound();
		}
		else
		{
			SoundControl.Instance.StopBG();
			SoundManger.Instance.closeSound();
		}
	}

	public override void OnExit()
	{
		// Ignores repeat close calls while the shrink tween runs; the completion handler clears
		// the flag and hides the panel only after the tween ends.
		if (Closing)
		{
			return;
		}

		Closing = true;
		CG.DOKill();
		CG.DOFade(0, 0.2f).SetUpdate(true).SetEase(Ease.InBack);
		panelRoot.DOScale(Vector3.zero, 0.2f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(() =>
		{
			gameObject.SetActive(false);
			Closing = false;
			TimerManager.Destroy("UpSpeedPanelShowTime");
		});
		TJADHelp.RemoveBanner();
	}
}

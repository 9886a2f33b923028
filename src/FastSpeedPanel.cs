/*
 * Plain popup: entering activates it and shows the banner, and the close button or OnExit hides it
 * and closes the banner.
 */
using UnityEngine;
using UnityEngine.UI;

public class FastSpeedPanel : BasePanel
{
    public Button closeBtn;
    private void Awake()
    {
        closeBtn.onClick.AddListener(CloseBtnClick);
    }

    private void CloseBtnClick()
    {
        OnExit();
    }

    public override void OnEnter()
    {
        gameObject.SetActive(true);
        MrAdManager.Instance.ShowBanner();
    }

    public override void OnExit()
    {
        gameObject.SetActive(false);
        MrAdManager.Instance.CloseBanner();
    }
}

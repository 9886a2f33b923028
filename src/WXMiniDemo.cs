/*
 * Demo wiring for the mini-game promo. Start sets up the SDK base and passes the inspector keys to
 * the promo controller. ShowIcon takes the next promo in rotation, builds a centre-pivot sprite
 * from its downloaded texture and reports an exposure, while ClickIcon forwards the click to the
 * controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class WXMiniDemo : MonoBehaviour {

    public Image iconImage;
    public string gameKey, weixinKey;
    // Use this for initialization
    void Start()
    {
        LORVOTECBase.Instance.Setup();
        BelviNia.TJIOS.MonoSingleton<WXMiniController>.Instance.InitWXMini(gameKey, weixinKey);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void ShowIcon()
    {
        WXMiniPromo miniData = BelviNia.TJIOS.MonoSingleton<WXMiniController>.Instance.GetPromoData();

        iconImage.sprite = Sprite.Create(miniData.texture2D, new Rect(0, 0, miniData.texture2D.width, miniData.texture2D.height), new Vector2(0.5f,0.5f));

        BelviNia.TJIOS.MonoSingleton<WXMiniController>.Instance.ReportExposeEvent();
    }

    public void ClickIcon()
    {
        BelviNia.TJIOS.MonoSingleton<WXMiniController>.Instance.ClickPromo();
    }

}

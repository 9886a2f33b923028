// The Game scene's other parts: the skin shop, the sample components (duck on the water, targets,
// spline character) and the mini-game promo demo; Readout texts show what the 3D view would.
using System;
using Dreamteck.Splines;
using UnityEngine;
using UnityEngine.UI;
using B = Build;

public static class OtherScene
{
    public class Readout : MonoBehaviour
    {
        public Func<string> read;
        void LateUpdate() { GetComponent<Text>().text = read(); }
    }

    public static void Build(GameObject scripts, Transform ui)
    {
        GameConfigData config = scripts.AddComponent<GameConfigData>();
        config.ShopItemInfoData = new[] { Item("Duck", 0, ShopType.Selected), Item("Frog", 100, ShopType.Ownered), Item("Cat", 200, ShopType.Locked), Item("Dog", 300, ShopType.Locked) };
        scripts.AddComponent<GameDataManage>();
        Shop shop = B.Go("SkinShop", ui, true).AddComponent<Shop>();
        shop.Content = B.Go("Content", shop.transform, true);
        shop.ShopItemPrefab = Host.NewPrefab("ShopItem");
        ShopItemUpdataState item = B.Fill(shop.ShopItemPrefab.AddComponent<ShopItemUpdataState>());
        B.Text(item.BtnSelected.transform, "Text", "选择中");
        B.Text(item.BtnOwned.transform, "Text", "已拥有");
        B.Text(item.BtnLocked.transform, "Text", "锁住");

        Transform samples = B.Go("Samples", ui, true).transform;
        Water water = B.Go("Water").AddComponent<Water>();
        water.floatingForce = 20f;
        water.transform.position = new Vector3(-500f, -5f, 0f);
        BoxCollider pond = water.gameObject.AddComponent<BoxCollider>();
        pond.isTrigger = true;
        pond.size = new Vector3(40f, 10f, 40f);
        Rigidbody crate = Body("Crate", new Vector3(-495f, 2f, 0f));
        Rigidbody duck = Body("Duck", new Vector3(-505f, 0f, 0f));
        duck.gameObject.AddComponent<ToonWaterDuck>();
        Show(samples, "duck", () => "duck " + duck.transform.position + " turn " + duck.transform.eulerAngles.y.ToString("F0"));
        Show(samples, "crate", () => "crate y " + crate.transform.position.y.ToString("F2"));

        SampleTargetsController targets = B.Go("SampleTargets", samples, true).AddComponent<SampleTargetsController>();
        targets.framerate = B.Text(targets.transform, "framerate");
        targets.leftAnim = B.Go("LeftTarget", targets.transform).AddComponent<Animator>();
        targets.rightAnim = B.Go("RightTarget", targets.transform).AddComponent<Animator>();
        B.Button(targets.transform, "LeftBtn", targets, "PlayLeftAnimation", "Hit");
        B.Button(targets.transform, "RightBtn", targets, "PlayRightAnimation", "Hit");
        Show(samples, "targets", () => "left " + Anim(targets.leftAnim) + ", right " + Anim(targets.rightAnim));

        SplineComputer spline = B.Go("TestSpline").AddComponent<SplineComputer>();
        spline.SetPoints(new[] { new SplinePoint(new Vector3(-460f, 0f, 0f)), new SplinePoint(new Vector3(-460f, 0f, 10f)) });
        TestCharacter character = B.Go("TestCharacter").AddComponent<TestCharacter>();
        character.splineFollower = character.gameObject.AddComponent<SplineFollower>();
        character.splineFollower.computer = spline;
        character.splineFollower.autoFollow = false;
        Show(samples, "character", () => "character z " + (character.transform.position.z).ToString("F1"));

        WXMiniDemo demo = B.Go("WXMiniDemo", ui, true).AddComponent<WXMiniDemo>();
        demo.gameKey = "waterpark";
        demo.weixinKey = "wx_waterpark";
        demo.iconImage = B.Button(demo.transform, "icon", demo, "ClickIcon").GetComponent<Image>();
        B.Button(demo.transform, "ShowIconBtn", demo, "ShowIcon");
        Show(demo.transform, "iconState", () => demo.iconImage.sprite == null ? "no icon" : "icon shown");
    }

    static ShopItem Item(string name, float price, ShopType type)
    {
        return new ShopItem { ShopItemNmae = name, ShopItemPrice = price, ShopItemType = type, ShopItemSprite = Resources.Load<Sprite>("skin/" + name) };
    }

    static Rigidbody Body(string name, Vector3 pos)
    {
        GameObject go = B.Go(name);
        go.transform.position = pos;
        go.AddComponent<BoxCollider>();
        Rigidbody rb = go.AddComponent<Rigidbody>();
        rb.drag = 2f;
        return rb;
    }

    static string Anim(Animator a)
    {
        return a.GetCurrentAnimatorStateInfo(0).IsName("Hit") ? "Hit" : "idle";
    }

    static void Show(Transform parent, string name, Func<string> read)
    {
        B.Text(parent, name).gameObject.AddComponent<Readout>().read = read;
    }
}

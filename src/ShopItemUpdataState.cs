/*
 * Shows one of three overlapping buttons on a shop entry to reflect its state, plus an image slot
 * for the item picture. Shop wires the buttons' clicks and calls UpdateState after each change.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using UnityEngine.UI;
using EnhancedScrollerDemos.GridSelection;

/// <summary>
/// 商品商店里的元素管理状态
/// </summary>
public class ShopItemUpdataState : MonoBehaviour
{
    [Header("选择中按钮")]
    public Button BtnSelected;
    [Header("已拥有按钮")]
    public Button BtnOwned;
    [Header("锁住按钮")]
    public Button BtnLocked;
    [Header("展示的图片")]
    public Image ImgShow;
    /// <summary>
    /// 外部调用接口更新状态
    /// </summary>
    /// <param name="state"></param>
    public void UpdateState(int state)
    {
        switch (state)
        {
            // An int that matches no ShopType case leaves all three buttons as they were.
            default:
                break;
            //锁住状态
            case (int)ShopType.Locked:
                BtnSelected.gameObject.SetActive(false);
                BtnOwned.gameObject.SetActive(false);
                BtnLocked.gameObject.SetActive(true);
                break;

            case (int)ShopType.Selected:

                BtnSelected.gameObject.SetActive(true);
                BtnOwned.gameObject.SetActive(false);
                BtnLocked.gameObject.SetActive(false);
                break;
            case (int)ShopType.Ownered:
                BtnSelected.gameObject.SetActive(false);
                BtnOwned.gameObject.SetActive(true);
                BtnLocked.gameObject.SetActive(false);
                break;
        }

    }
}

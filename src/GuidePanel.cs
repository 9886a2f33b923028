/*
 * Shows the guide layer and repeatedly grows the hand from scale 1 to 1.2. DOKill first stops any
 * earlier loop so that loops do not stack.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 新手引导：显示引导层，小手循环缩放提示点击
/// </summary>
public class GuidePanel : MonoBehaviour
{
    public Transform hand;

    public void FirstGuideAnim()
    {
        gameObject.SetActive(true);
        hand.DOKill();
        hand.localScale = Vector3.one;
        hand.DOScale(1.2f, 0.5f).SetLoops(-1);
    }
}

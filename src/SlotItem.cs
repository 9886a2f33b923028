using UnityEngine;

/// <summary>
/// 一个车位
/// </summary>
public class SlotItem : MonoBehaviour
{
    public CarItemUI carItemUI;
}

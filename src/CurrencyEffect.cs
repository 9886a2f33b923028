/*
 * Plays no visual effect; each call writes the currency type, count and position to the Unity log.
 */
using UnityEngine;

/// <summary>
/// 金币/钻石飞行特效（本工程没有特效美术，只记录一次播放）
/// </summary>
public class CurrencyEffect
{
    public enum CurrencyType
    {
        coin,
        diamond,
    }

    public static void PlayEffect(CurrencyType type, int count, Vector3 pos = default(Vector3), float delay = 0f)
    {
        Debug.Log("CurrencyEffect " + type + " x" + count + " at " + pos);
    }
}

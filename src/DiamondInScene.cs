/*
 * Eat only deactivates the diamond; nothing else happens here.
 */
using UnityEngine;

/// <summary>
/// 无尽模式路上的钻石（带触发器），被车吃掉后隐藏
/// </summary>
public class DiamondInScene : MonoBehaviour
{
    public void Eat()
    {
        gameObject.SetActive(false);
    }
}

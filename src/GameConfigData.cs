/*
 * Publishes the inspector-filled ShopItem array through a static Instance assigned in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameConfigData : MonoBehaviour
{
    //定义静态字段
    public static GameConfigData Instance;
    [Header("所有商品的配置信息手动配置或者根据配置表配置")]
    public ShopItem[] ShopItemInfoData;

    private void Awake()
    {
        Instance = this;
    }

}

/// <summary>
/// 商品状态，数值即 ShopItemUpdataState 的状态码
/// </summary>
public enum ShopType
{
    Locked = 0,
    Selected = 1,
    Ownered = 2,
}

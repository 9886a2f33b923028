using UnityEngine;
using UnityEngine.UI;


//商店车辆item
public class SelectItem : MonoBehaviour
{
    /// <summary>
    /// 车辆信息
    /// </summary>
    public CarItem carItem;

    public RectTransform recttrans;

    /// <summary>
    /// 车辆图片
    /// </summary>
    public Image Img;
    /// <summary>
    /// 解锁条件图片
    /// </summary>
    public Image lockImg;

    /// <summary>
    /// 是否显示解锁条件
    /// </summary>
    bool isUnlocked;

    /// <param name="sprite">车辆美术Img</param>
    /// <param name="unlocked">是否显示解锁条件</param>
    /// <param name="pos">位置</param>
    public void SetItem(Sprite sprite, bool unlocked, Vector2 pos, CarItem caritem)
    {
        this.gameObject.SetActive(true);
        Img.sprite = sprite;
        isUnlocked = unlocked;
        carItem = caritem;

        float scale = sprite.rect.height / sprite.rect.width; 
        Img.SetNativeSize();

        recttrans.anchoredPosition = pos;

        // An unlocked car is shown in colour and the lock hint hidden.
        if (unlocked)
        {
            lockImg.enabled = false;
            Img.color = Color.white;
        }
        else
        {
            lockImg.enabled = true;
            // A locked car is drawn as a black silhouette.
            Img.color = Color.black;
        }
    }

    /// <summary>
    /// 解锁车辆
    /// </summary>
    public void UnLockCar()
    {
        isUnlocked = true;
        lockImg.enabled = false;
        Img.color = Color.white;
    }
}

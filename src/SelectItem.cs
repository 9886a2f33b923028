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
    bool isLock;

    /// <param name="sprite">车辆美术Img</param>
    /// <param name="islock">是否显示解锁条件</param>
    /// <param name="pos">位置</param>
    public void SetItem(Sprite sprite, bool islock, Vector2 pos, CarItem caritem)
    {
        this.gameObject.SetActive(true);
        Img.sprite = sprite;
        isLock = islock;
        carItem = caritem;

        float scale = sprite.rect.height / sprite.rect.width; 
        Img.SetNativeSize();

        recttrans.anchoredPosition = pos;

        // In this component true means unlocked: the car is shown in colour and the lock hint
        // hidden.
        if (islock)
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
        isLock = true;
        lockImg.enabled = false;
        Img.color = Color.white;
    }
}

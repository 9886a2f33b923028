/*
 * Binds a car row to a slot's image and level label, and hides the slot when no car is set.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 车位上显示的小车，carItem为null时车位为空
/// </summary>
public class CarItemUI : MonoBehaviour
{
    public Image carImage;
    public Text levelTxt;
    public CarItem carItem;

    public void SetItem(CarItem item)
    {
        carItem = item;
        gameObject.SetActive(item != null);
        if (item != null)
        {
            carImage.sprite = Resources.Load<Sprite>(item.SpritePath);
            levelTxt.text = "Lv." + item.ID;
        }
        // Runs even for null, so SlotPanel also hears about emptied slots.
        SlotPanel.Instance.CarChanged(item);
    }
}

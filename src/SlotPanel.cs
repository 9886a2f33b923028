/*
 * Builds the slot grid in Awake by cloning the template slotCount times and filling each slot from
 * a comma-separated level string in PlayerPrefs. Two clicks then move, swap or merge cars.
 * CarChanged rewrites the whole level string, and when a car beyond the recorded maximum appears,
 * it records it and opens the new car panel. CarChanged returns early while loading is set, and
 * Awake holds that flag while it fills the slots.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 主界面车位：12个车位保存小车等级，点选一辆再点另一格：同级合成（10%幸运合成跳两级），否则移动或交换
/// </summary>
public class SlotPanel : MonoBehaviour
{
    public static SlotPanel Instance;

    //车位模板（隐藏）及父节点，模板需带Button
    public SlotItem slotItem;
    public Transform slotRoot;
    public int slotCount = 12;
    public ParticleSystem mergeEffect;

    public List<SlotItem> slots = new List<SlotItem>();
    //最近产生小车的车位
    public SlotItem currentCreateSlot;
    SlotItem selectSlot;
    bool loading;

    void Awake()
    {
        Instance = this;
        loading = true;
        // The default "1,1" gives a new player level 1 cars in the first two slots. Missing or
        // unparsable entries stay 0, which means an empty slot.
        string[] levels = PlayerPrefs.GetString("slotData", "1,1").Split(',');
        for (int i = 0; i < slotCount; i++)
        {
            SlotItem slot = Instantiate(slotItem);
            slot.name = "Slot" + i;
            slot.transform.SetParent(slotRoot, false);
            slot.gameObject.SetActive(true);
            // slot is declared inside the loop, so each listener captures its own slot.
            slot.GetComponent<Button>().onClick.AddListener(() => SlotClick(slot));
            slots.Add(slot);
            int level = 0;
            if (i < levels.Length)
            {
                int.TryParse(levels[i], out level);
            }
            slot.carItemUI.SetItem(SlotManager.Instance.GetCarItemById(level));
        }
        loading = false;
    }

    /// <summary>
    /// 在第一个空车位产生小车，没有空位返回false
    /// </summary>
    public bool CreateCarItemByID(int level, bool isFree)
    {
        // Slots are scanned in order, so the lowest-index empty slot gets the car. isFree only
        // decides whether the effect plays.
        foreach (SlotItem slot in slots)
        {
            if (slot.carItemUI.carItem == null)
            {
                currentCreateSlot = slot;
                slot.carItemUI.SetItem(SlotManager.Instance.GetCarItemById(level));
                if (isFree)
                {
                    playEffect(slot.transform.position);
                }
                return true;
            }
        }
        TipManager.ins.ShowText("车位已满");
        return false;
    }

    /// <summary>
    /// 车位小车每秒产出金币：每辆 2^(等级-1)，乘收益倍率
    /// </summary>
    public double UpdateOutccputSpeed()
    {
        double speed = 0;
        foreach (SlotItem slot in slots)
        {
            if (slot.carItemUI.carItem != null)
            {
                // Each level doubles output: levels 1, 1 and 3 give 1 + 1 + 4 = 6, and with
                // coinSpeed 1.5 the result is 9.
                speed += System.Math.Pow(2, slot.carItemUI.carItem.ID - 1);
            }
        }
        return speed * (double)GameData.Instance.coinSpeed;
    }

    public void playEffect(Vector3 pos)
    {
        mergeEffect.transform.position = pos;
        mergeEffect.Play();
    }

    public void SlotClick(SlotItem slot)
    {
        // The first click only selects, and only an occupied slot. Clicking an empty slot with
        // nothing selected does nothing.
        if (selectSlot == null)
        {
            if (slot.carItemUI.carItem != null)
            {
                selectSlot = slot;
                slot.carItemUI.transform.localScale = Vector3.one * 1.2f;
            }
            return;
        }
        SlotItem from = selectSlot;
        selectSlot = null;
        // The selection is cleared before acting, so clicking the same slot twice simply
        // deselects.
        from.carItemUI.transform.localScale = Vector3.one;
        if (from == slot)
        {
            return;
        }
        CarItem fromCar = from.carItemUI.carItem;
        CarItem toCar = slot.carItemUI.carItem;
        // A merge needs equal IDs below the top level. A max-level pair or two different levels
        // fall through to the swap branch.
        if (toCar != null && fromCar.ID == toCar.ID && fromCar.ID < GameData.Instance.MaxLevel)
        {
            //合成，幸运合成跳两级
            int up = fromCar.ID + 2 <= GameData.Instance.MaxLevel && Random.Range(0, 10) == 0 ? 2 : 1;
            currentCreateSlot = slot;
            from.carItemUI.SetItem(null);
            slot.carItemUI.SetItem(SlotManager.Instance.GetCarItemById(fromCar.ID + up));
            playEffect(slot.transform.position);
            SoundControl.Instance.PlaySoundUI("Merge");
            if (up == 2)
            {
                (UIManager.Instance.GetPanel(PanelType.CritPanel) as CritPanel).TriggerCritCar(fromCar.ID + 1, fromCar.ID + 2);
            }
            CarGameController.EventDispatcher.DispatchEvent<int>("event_updatemission", 1);
            // Besides the generic merge event 1, a merge result of level 3 or higher also sends
            // its level as the event value.
            if (fromCar.ID + up >= 3)
            {
                CarGameController.EventDispatcher.DispatchEvent<int>("event_updatemission", fromCar.ID + up);
            }
        }
        else
        {
            // Moving into an empty slot is the same swap with toCar null, which leaves the source
            // slot empty.
            from.carItemUI.SetItem(toCar);
            slot.carItemUI.SetItem(fromCar);
        }
    }

    /// <summary>
    /// 车位小车变化：保存，超过最高等级时解锁新车
    /// </summary>
    public void CarChanged(CarItem item)
    {
        if (loading)
        {
            return;
        }
        string data = "";
        foreach (SlotItem slot in slots)
        {
            // Empty slots are written as 0 so positions are kept. For example, levels 2, empty, 5
            // save as "2,0,5" followed by the other slots.
            data += (slot.carItemUI.carItem == null ? 0 : slot.carItemUI.carItem.ID) + ",";
        }
        PlayerPrefs.SetString("slotData", data.TrimEnd(','));
        // A null item, meaning a slot being cleared, never unlocks anything.
        if (item != null && item.ID > GameData.Instance.maxCarLevel)
        {
            GameData.Instance.maxCarLevel = item.ID;
            GameData.Instance.SaveData();
            NewCarPanel newCarPanel = UIManager.Instance.GetPanel(PanelType.NewCarPanel) as NewCarPanel;
            newCarPanel.SetNewCar(item);
            newCarPanel.OnEnter();
            if (UIManager.Instance.IsGetPanel(PanelType.SelectCarPanel))
            {
                (UIManager.Instance.GetPanel(PanelType.SelectCarPanel) as SelectCarPanel).UnlockCar(item.ID);
            }
        }
    }
}

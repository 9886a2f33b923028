/// <summary>
/// 车辆数据查询
/// </summary>
public class SlotManager
{
    static SlotManager _instance;
    public static SlotManager Instance
    {
        get
        {
            if (_instance == null)
            {
                // Created on first access. It holds no state and only forwards lookups to the car
                // table.
                _instance = new SlotManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 车辆id即等级，没有时返回null
    /// </summary>
    public CarItem GetCarItemById(int id)
    {
        // Table.Find returns default for an ID absent from the table, which is null for car rows.
        return Table<CarItem>.Find(id);
    }
}

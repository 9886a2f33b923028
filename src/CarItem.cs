/// <summary>
/// 车辆表（Tables/CarItem），ID 即车辆等级
/// </summary>
public class CarItem
{
    /// <summary>
    /// Displayed as "Lv." plus ID and used as the Table&lt;CarItem&gt;.Find key.
    /// </summary>
    public int ID;
    public string Name;
    public float Speed;
    public string SpritePath;
    public int desccontrol;
    public int newcar_diamond;
    public int newcar_addiamond;
}

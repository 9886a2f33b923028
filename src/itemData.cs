/// <summary>
/// 增益卡表（Tables/itemData）：type 1 收益卡，2 打折卡；value 百分比；price 以万金币计；active "1" 已购买
/// </summary>
public class itemData
{
    public int ID;
    public int type;
    public int level;
    public int value;
    public double price;
    public string active;
}

/// <summary>
/// 关卡表（Tables/roadData）：过关奖励钻石和最高车速
/// </summary>
public class roadData
{
    public int ID;
    public int diamonds;
    public float speedmax;
}

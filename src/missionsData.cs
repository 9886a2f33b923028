/// <summary>
/// 任务表（Tables/missionsData）：task_type 1 为每日任务，其它为成就；
/// comm_award "类型|数量"（1 金币，2 钻石），complete_condition "当前|目标"（成就为 "车辆等级|数量"）
/// </summary>
public class missionsData
{
    public int ID;
    public int task_type;
    public string task_name_eng;
    public string mission_icon;
    public string comm_award;
    public string complete_condition;
}

/// <summary>
/// 场景配色表（Tables/scenecolorData）：背景色 0-255，路面贴图名
/// </summary>
public class scenecolorData
{
    public int ID;
    public int R;
    public int G;
    public int B;
    public string texture;
}

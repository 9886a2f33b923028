/// <summary>
/// 第二段新手引导
/// </summary>
public class GuidePanelB : GuidePanel
{
    public void PlayGuideBAnim()
    {
        FirstGuideAnim();
    }
}

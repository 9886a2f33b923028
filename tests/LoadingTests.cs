/*
 * Checks that the Loading scene shows its prompt until a key press, then reaches Game's main
 * panel.
 */
using Xunit;

public class LoadingTests
{
    [Fact]
    public void AnyKeyLeavesLoadingForGame()
    {
        Harness.Load("Loading");
        Assert.Contains("按任意键继续", Harness.Run("frames 5", "show"));
        string game = Harness.Run("key Space", "frames 2", "show");
        Assert.DoesNotContain("按任意键继续", game);
        Assert.Contains("MainPanel(Clone)/coinTxt", game);
    }
}

using UnityEngine.SceneManagement;
using Xunit;

public class LoadingTests
{
    [Fact]
    public void AnyKeyLeavesLoadingForGame()
    {
        Harness.Load("Loading");
        Assert.Contains("按任意键继续", Harness.Run("frames 5", "show"));
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        Harness.Run("key Space", "frames 2");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
    }
}

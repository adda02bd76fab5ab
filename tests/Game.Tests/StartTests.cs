using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void BootLoadsSceneGameWithThePlayerAndTheHud()
    {
        StartGame();
        Assert.Equal("Game", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.NotNull(GM.Player);
        Assert.Contains("== UIGamePlayView", Screen());
    }
}

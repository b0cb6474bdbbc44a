using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void NewPlayerStartsTheMainSceneWithTheTwentyNetworks()
    {
        NewGame();

        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(20, GameManager.Instance.socialNetworkList.Count);
        Assert.True(Network(0).socialNetworkActive);
        Assert.Equal("Meowerrr", Network(0).socialNetworkName);
        Assert.All(Enumerable.Range(1, 19), i => Assert.False(Network(i).socialNetworkActive));
        Assert.Contains("PlayerName: Ann", Run("screen"));
    }
}

using System.Linq;
using UnityEngine;
using Xunit;

// Every test runs the scenes that the start builds, frame by frame on the Unity stand-in; the
// engine is one static world, so the tests of this class run one after another.
public class GameTests
{
    static T Find<T>() where T : Component => UnityEngine.Object.FindObjectOfType<T>();

    static void StartGame()
    {
        Program.Register();
        Program.Run("start");
        Program.Run("wait 1");
    }

    [Fact]
    public void StartReplacesTheMenuWithTheGame()
    {
        StartGame();
        Assert.Null(Find<MenuSpawner>());
        Vector2 eric = Find<EricPosition>().transform.position;
        Assert.Equal("(0, -5)", eric.ToString());
        Score score = Find<Score>();
        Assert.All(new[] { score.thousandss, score.hundredss, score.tenss, score.oness }, sr => Assert.Equal("-", sr.sprite.name));
    }
}

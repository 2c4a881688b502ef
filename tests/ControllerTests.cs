using UnityEngine;
using Xunit;

public class ControllerTests : Engine
{
    private Controller controller;

    public ControllerTests()
    {
        controller = new GameObject("Controller").AddComponent<Controller>();
    }

    [Fact]
    public void KeepsOnlyAHigherScore()
    {
        Assert.True(controller.SetScore(20));
        Assert.False(controller.SetScore(20));
        Assert.False(controller.SetScore(5));
        Assert.Equal(20, controller.GetScore());
    }
}

using UnityEngine;
using Xunit;

/// <summary>
/// Controller's rules that need no round, through Controller as a component on a GameObject.
/// </summary>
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
        Assert.Equal(0, controller.GetScore());
        Assert.True(controller.SetScore(20));
        Assert.False(controller.SetScore(20));
        Assert.False(controller.SetScore(5));
        Assert.Equal(20, controller.GetScore());
    }

    [Fact]
    public void UnlocksMapsAndMissionsPerChapter()
    {
        Assert.False(controller.IsMapUnlocked(2));
        controller.UnlockMap(2);
        Assert.True(controller.IsMapUnlocked(2));
        Assert.False(controller.IsMapUnlocked(3));

        controller.chapterNumber = 2;
        Assert.True(controller.IsMissionUnlocked(1));
        Assert.False(controller.IsMissionUnlocked(3));
        controller.UnlockMission(3);
        Assert.True(controller.IsMissionUnlocked(3));
        controller.chapterNumber = 1;
        Assert.False(controller.IsMissionUnlocked(3));
        Assert.True(controller.IsMissionUnlocked(1));
    }

    [Fact]
    public void MissionTablesGiveEachCountWithItsName()
    {
        string[] names =
        {
            "Sheep", "Horses", "Hunters", "Chickens", "Boxes", "Wolf",
            "Red Barrels", "Crates", "Hunters", "Chickens", "Boxes", "Wolf",
            "Helicopters", "Horses", "Hunters", "Women", "Chickens", "Wolf"
        };
        int[] counts = { 10, 5, 10, 15, 2, 1, 10, 10, 10, 15, 2, 1, 5, 10, 10, 7, 25, 1 };
        for (int i = 0; i < names.Length; i++)
        {
            controller.chapterNumber = i / 6 + 1;
            controller.missionNumber = i % 6 + 1;
            Assert.Equal(counts[i], controller.GetMissionCount());
            Assert.Equal(names[i], controller.GetMissionName());
        }
        int[,] outside = { { 0, 1 }, { 4, 1 }, { 1, 0 }, { 2, 7 } };
        for (int i = 0; i < outside.GetLength(0); i++)
        {
            controller.chapterNumber = outside[i, 0];
            controller.missionNumber = outside[i, 1];
            Assert.Equal(0, controller.GetMissionCount());
            Assert.Equal(string.Empty, controller.GetMissionName());
        }
        Assert.Equal(180, controller.GetMissionTime());
    }

    [Fact]
    public void PurchaseFlagsFollowTheirOwnKeys()
    {
        Assert.False(controller.IsUnlimitedDynamitePurchased());
        Assert.False(controller.IsUnlimitedTimePurchased());
        PlayerPrefs.SetString("DM", "true");
        Assert.True(controller.IsUnlimitedDynamitePurchased());
        Assert.False(controller.IsUnlimitedTimePurchased());
        PlayerPrefs.SetString("TM", "true");
        Assert.True(controller.IsUnlimitedTimePurchased());
    }

    [Fact]
    public void ReadsTheMajorIOSVersion()
    {
        SystemInfo.operatingSystem = "iPhone OS 7.1";
        Assert.Equal(7f, controller.iOSVersion);
    }
}

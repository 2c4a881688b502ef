/*
 * Builds a new Controller for each test and checks its mission tables for chapters 1 to 3. It also
 * checks the zero and empty results for chapter and mission pairs outside those tables, the fixed
 * mission time of 180 s, and how the iOS major version is read.
 */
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
            // Index i walks the table in order; for example, i = 7 gives chapter 2, mission 2,
            // "Crates" and 10.
            controller.chapterNumber = i / 6 + 1;
            controller.missionNumber = i % 6 + 1;
            Assert.Equal(counts[i], controller.GetMissionCount());
            Assert.Equal(names[i], controller.GetMissionName());
        }
        // Chapters 0 and 4, mission 0 and mission 7 all fall outside the table and give 0 and an
        // empty name.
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
    public void ReadsTheMajorIOSVersion()
    {
        SystemInfo.operatingSystem = "iPhone OS 7.1";
        // Only the major part is kept, so "7.1" gives 7 and the two digits of "10.3" give 10.
        Assert.Equal(7f, controller.iOSVersion);
        SystemInfo.operatingSystem = "iPhone OS 10.3";
        Assert.Equal(10f, controller.iOSVersion);
    }
}

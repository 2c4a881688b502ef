/*
 * Starts a mission round from the menu with a chosen chapter and mission. The tests check the
 * target count, the extra time for each target, what a completed mission unlocks, and the time-up
 * end.
 */
using UnityEngine;
using Xunit;

public class MissionTests : Engine
{
    private static void StartMission(int chapter, int mission)
    {
        OpenMenu(RuntimePlatform.LinuxPlayer);
        Controller.SharedController().chapterNumber = chapter;
        Controller.SharedController().missionNumber = mission;
        Controller.SharedController().isMissions = true;
        Controller.SharedController().StartGamePlay(1);
        Play(0.5f);
    }

    private static int Seconds()
    {
        // "Time: 2:59" becomes 2 * 60 + 59 = 179.
        string[] time = Game.timeLabel.text.Replace("Time: ", string.Empty).Split(':');
        return int.Parse(time[0]) * 60 + int.Parse(time[1]);
    }

    [Fact]
    public void HittingBothBoxesCompletesTheMissionAndUnlocksTheNext()
    {
        StartMission(1, 5);
        // The mission time is 180 s; 179 allows for a tick already past.
        Assert.InRange(Seconds(), 179, 180);
        Assert.Equal("0/2", Game.missionsLabel.text);
        Assert.Contains("Hit 2 Boxes", Game.loadingLabel.text);
        // One second to the left turns the goat, then two seconds forward hits both boxes.
        Stick(1, -1, 0);
        Release();
        Stick(2, 0, 1);
        Assert.Equal("2/2", Game.missionsLabel.text);
        Assert.Equal("Mission Complete", Game.cheerLabel.text);
        Assert.True(Game.cheerLabel.gameObject.activeSelf);
        // Only mission 6 of chapter 1 is unlocked; in chapter 2, mission 6 stays locked while
        // mission 1 is open. After 4.1 s the menu is back.
        Assert.True(Controller.SharedController().IsMissionUnlocked(6));
        Play(4.1f);
        Assert.Equal("MainMenuScene", Application.loadedLevelName);
        Controller.SharedController().chapterNumber = 2;
        Assert.False(Controller.SharedController().IsMissionUnlocked(6));
        Assert.True(Controller.SharedController().IsMissionUnlocked(1));
    }

    [Fact]
    public void OnlyTheTargetsCountEachOnceAndAddFifteenSeconds()
    {
        StartMission(1, 5);
        // The tree is not a target and does not count.
        Goat.Hit(GameObject.Find("Tree"));
        Assert.Equal("0/2", Game.missionsLabel.text);
        int before = Seconds();
        GameObject box = GameObject.Find("Box1");
        Goat.Hit(box);
        Host.Step();
        Assert.Equal("1/2", Game.missionsLabel.text);
        Assert.Equal("Time Extended", Game.msgLabel.text);
        Assert.True(Game.msgLabel.gameObject.activeSelf);
        // The first hit on a box adds 15 s; 14 allows for the step taken since.
        Assert.InRange(Seconds() - before, 14, 15);
        // The same box does not count twice.
        Goat.Hit(box);
        Assert.Equal("1/2", Game.missionsLabel.text);
        Play(1.1f);
        Assert.False(Game.msgLabel.gameObject.activeSelf);
        Assert.False(Controller.SharedController().IsMissionUnlocked(6));
        // 180 s plus the 15 s added run out within 200 s.
        Assert.True(PlayUntil(() => Game.IsGameOver, 200));
        Assert.Equal("Time Up", Game.msgLabel.text);
    }

    [Fact]
    public void TheLastMissionUnlocksTheChaptersMap()
    {
        StartMission(2, 6);
        // "WOLF" counts for the Wolf target, so the name need not match in case.
        Goat.Hit(new GameObject("WOLF"));
        Assert.Equal("1/1", Game.missionsLabel.text);
        Assert.Equal("Mission Complete", Game.cheerLabel.text);
        // The last mission of chapter 2 unlocks map 2 only.
        Assert.True(Controller.SharedController().IsMapUnlocked(2));
        Assert.False(Controller.SharedController().IsMapUnlocked(1));
    }
}

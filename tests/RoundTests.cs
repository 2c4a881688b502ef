/*
 * Plays whole rounds through the shared Controller and the game scene, from the loading delay to
 * the return to the main menu. Phone rounds start behind a loading label that holds the clock, and
 * the length of that delay depends on the scene. Buying unlimited dynamite lengthens the round and
 * keeps the bomb count from dropping. At the end of a round, a higher score is stored and
 * submitted, while a trap ends the round at once.
 */
using UnityEngine;
using Xunit;

public class RoundTests : Engine
{
    [Fact]
    public void ARoundStartsBehindSevenSecondsOfLoadingOnAPhone()
    {
        // Stick input is given while loading, and the clock still reads 03:30, so the goat does
        // not run and time does not count during the load.
        OpenMenu(RuntimePlatform.Android);
        Controller.SharedController().StartGamePlay(1);
        Stick(6.5f, 0, 1);
        Assert.Equal("Time: 03:30", Game.timeLabel.text);
        Assert.True(Game.loadingLabel.gameObject.activeSelf);
        Assert.NotEqual(GoatController.GoatState.kGoatStateRunning, Goat.State);
        Release();
        // 6.5 s plus 3 s is past the seven-second load, and the clock has dropped three seconds
        // from 03:30.
        Play(3);
        Assert.False(Game.loadingLabel.gameObject.activeSelf);
        Assert.Equal("Time: 03:27", Game.timeLabel.text);
    }

    [Fact]
    public void GamePlayScene2LoadsForNineSecondsAndTheDesktopNotAtAll()
    {
        OpenMenu(RuntimePlatform.Android);
        Controller.SharedController().StartGamePlay(2);
        // At 8.5 s this scene is still loading, yet one second later it is not.
        Play(8.5f);
        Assert.True(Game.loadingLabel.gameObject.activeSelf);
        Play(1);
        Assert.False(Game.loadingLabel.gameObject.activeSelf);
        Host.Quit();

        StartRound(RuntimePlatform.LinuxPlayer);
        Assert.Equal("Time: 03:22", Game.timeLabel.text);
    }

    [Fact]
    public void UnlimitedDynamiteGivesSevenMinutesAndUnlimitedBombs()
    {
        OpenMenu(RuntimePlatform.Android);
        KTInApp.SharedController().MarkBought(Controller.SharedController().unlimitedDynamiteId);
        // The item is marked as bought before the purchase call, and the short plays let the
        // purchase settle before the round starts.
        Controller.SharedController().PurchaseUnlimitedDynamite();
        Play(0.1f);
        Controller.SharedController().StartGamePlay(1);
        Play(0.1f);
        Assert.Equal("Time: 07:00", Game.timeLabel.text);
        // Each pass drops a bomb and waits seven seconds, yet the count stays at 5 every time.
        for (int i = 0; i < 6; i++)
        {
            Scenes.Button("BombButton");
            Assert.Equal("5", Game.countingLabel.text);
            Play(7);
        }
    }

    [Fact]
    public void WhenTheClockRunsOutAHigherScoreIsSavedAndTheMenuShowsIt()
    {
        StartRound(RuntimePlatform.LinuxPlayer);
        Stick(1.5f, 0, 1);
        Assert.Equal("Score: 10", Game.scoreLabel.text);
        // The 210 s limit matches the 03:30 clock.
        Assert.True(PlayUntil(() => Game.IsGameOver, 210));
        Assert.True(Game.msgLabel.gameObject.activeSelf);
        Assert.True(Game.cheerLabel.gameObject.activeSelf);
        Assert.Equal(GoatController.GoatState.kGoatStateIdle, Goat.State);
        Assert.Contains("Leaderboard: score 10 submitted to " + Controller.SharedController().freeGCId, Printed);
        // Joystick input after game over must leave the goat still.
        Scenes.Joystick("On_JoystickMove", 0, 1);
        Play(1);
        Assert.Equal(Vector3.zero, Goat.rigidbody.velocity);
        // 1 s plus 3.1 s reaches the menu, which shows the score just saved.
        Play(3.1f);
        Assert.Equal("MainMenuScene", Application.loadedLevelName);
        Assert.Equal("High Score: 10", Find<UILabel>("ScoreLabel").text);
    }

    [Fact]
    public void AnEqualOrLowerScoreIsNotSavedAndNoScoreIsNotSubmitted()
    {
        PlayerPrefs.SetInt("HighestScore", 10);
        StartRound(RuntimePlatform.LinuxPlayer);
        // Hitting a tree here gains no score above the stored 10, so there is no cheer.
        Goat.Hit(new GameObject("Tree"));
        Assert.True(PlayUntil(() => Game.IsGameOver, 210));
        Assert.False(Game.cheerLabel.gameObject.activeSelf);
        Host.Quit();

        StartRound(RuntimePlatform.LinuxPlayer);
        Assert.True(PlayUntil(() => Game.IsGameOver, 210));
        Assert.False(Game.cheerLabel.gameObject.activeSelf);
        Assert.Equal(10, Controller.SharedController().GetScore());
        // A round with no score leaves the stored 10 and submits nothing.
        Assert.DoesNotContain("Leaderboard: score 0", Printed);
    }

    [Fact]
    public void ATrapEndsTheRoundAtOnceWithItsPoints()
    {
        StartRound(RuntimePlatform.LinuxPlayer);
        // The goat is placed where the test expects a trap, which ends the round within one short
        // play.
        Goat.transform.position = new Vector3(220, 1, 279);
        Play(0.1f);
        Assert.True(Game.IsGameOver);
        Assert.Equal("Trap +5", Game.bonusLabel.text);
        Assert.Equal(GoatController.GoatState.kGoatStateDeath, Goat.State);
        Play(4);
        Assert.Equal("MainMenuScene", Application.loadedLevelName);
    }
}

/*
 * Drives the goat in a desktop round through the stick, the jump button, the up arrow and direct
 * calls to Hit. The tests check its state, the animation the model plays, where it ends up, and
 * what the hits score. Durations are checked by playing just short of an expected moment and then
 * just past it.
 */
using UnityEngine;
using Xunit;

public class GoatTests : Engine
{
    public GoatTests()
    {
        StartRound(RuntimePlatform.LinuxPlayer);
    }

    private static Animation Model
    {
        get { return Goat.model.animation; }
    }

    [Fact]
    public void TheStickWalksRunsAndTurnsTheGoatTheWayItFaces()
    {
        Vector3 start = Goat.transform.position;
        // A push of 0.3 walks the goat 1.2 to 1.6 units in half a second, and a push of 0.5 makes
        // it run.
        Stick(0.5f, 0, 0.3f);
        Assert.Equal(GoatController.GoatState.kGoatStateWalking, Goat.State);
        Assert.True(Model.IsPlaying("walk"));
        Assert.InRange(Goat.transform.position.z - start.z, 1.2f, 1.6f);
        Stick(0.5f, 0, 0.5f);
        Assert.Equal(GoatController.GoatState.kGoatStateRunning, Goat.State);
        Assert.True(Model.IsPlaying("run"));
        // Releasing the stick gives idle at once, without a step.
        Release();
        Assert.Equal(GoatController.GoatState.kGoatStateIdle, Goat.State);

        // After one second pushed right, the goat faces 90 degrees, and a forward push then moves
        // it along x, not z.
        Stick(1, 1, 0);
        Assert.InRange(Goat.transform.localEulerAngles.y, 89, 91);
        start = Goat.transform.position;
        Stick(0.5f, 0, 1);
        Assert.InRange(Goat.transform.position.x - start.x, 4, 5.5f);
        Assert.InRange(Goat.transform.position.z - start.z, -0.1f, 0.1f);
    }

    [Fact]
    public void TheJumpButtonAndTheUpArrowJumpAndLandOnTheTerrain()
    {
        Scenes.Button("JumpButton");
        Play(0.4f);
        Assert.Equal(GoatController.GoatState.kGoatStateJumpingUp, Goat.State);
        Assert.True(Goat.transform.position.y > 1.5f);
        // The goat lands within 3 s at about y = 1.
        Assert.True(PlayUntil(() => Goat.State == GoatController.GoatState.kGoatStateIdle, 3));
        Assert.InRange(Goat.transform.position.y, 0.95f, 1.05f);

        Input.PressKey(KeyCode.UpArrow);
        Host.Step();
        Assert.Equal(GoatController.GoatState.kGoatStateJumpingUp, Goat.State);
    }

    [Fact]
    public void TheGoatHowlsAtTheStartAndFifteenSecondsAfterBecomingIdle()
    {
        // Loads the round scene directly so that its opening howl is seen.
        Host.Quit();
        Host.Start("GamePlayScene1");
        Play(0.1f);
        Assert.Equal(GoatController.GoatState.kGoatStateHowl, Goat.State);
        Assert.True(Model.IsPlaying("howl"));
        Play(2);
        Assert.Equal(GoatController.GoatState.kGoatStateIdle, Goat.State);
        Play(5);
        Stick(1, 0, 0.3f);
        Release();
        // After release there is no howl for 14.8 s, and it comes within the next 0.2 s.
        Assert.False(PlayUntil(() => Goat.State == GoatController.GoatState.kGoatStateHowl, 14.8f));
        Play(0.2f);
        Assert.Equal(GoatController.GoatState.kGoatStateHowl, Goat.State);
    }

    [Fact]
    public void RunningIntoTheTreeScoresItAndStopsTheGoat()
    {
        // The goat stops against the tree at z of about 259 and scores 10; the leaves effect and
        // the bonus label are gone within 2.1 s.
        Stick(1.5f, 0, 1);
        Assert.Equal("Tree +10", Game.bonusLabel.text);
        Assert.Equal("Score: 10", Game.scoreLabel.text);
        Assert.True(Goat.leavesEffect.activeSelf);
        Assert.InRange(Goat.transform.position.z, 259, 259.3f);
        Play(2.1f);
        Assert.False(Goat.leavesEffect.activeSelf);
        Assert.False(Game.bonusLabel.gameObject.activeSelf);
    }

    [Fact]
    public void TheFirstMatchOfTheTableWinsAndAnUnknownNameScoresNothing()
    {
        // "Streetlight2Heli" scores as Streetlight without a shock, while a plain "Streetlight"
        // shocks. "Pebble" scores nothing, so the total is 1 + 3 + 3 = 7.
        Goat.Hit(new GameObject("Carrot_3"));
        Assert.Equal("Carrot +1", Game.bonusLabel.text);
        Goat.Hit(new GameObject("Streetlight2Heli"));
        Assert.Equal("Streetlight +3", Game.bonusLabel.text);
        Assert.False(Goat.shockEffect.activeSelf);
        Goat.Hit(new GameObject("Streetlight"));
        Assert.True(Goat.shockEffect.activeSelf);
        Goat.Hit(new GameObject("Pebble"));
        Assert.Equal("Streetlight +3", Game.bonusLabel.text);
        Assert.Equal("Score: 7", Game.scoreLabel.text);
        Assert.True(Model.IsPlaying("hit"));
        Play(1);
        Goat.Hit(new GameObject("Streetlight"));
        Play(1);
        // The shock is still on 2 s after the first hit and off by 2.6 s.
        Assert.True(Goat.shockEffect.activeSelf);
        Play(0.6f);
        Assert.False(Goat.shockEffect.activeSelf);
    }

    [Fact]
    public void HittingAnAnimalLeavesBloodThatGoesSixSecondsLater()
    {
        Goat.Hit(new GameObject("Sheep"));
        Assert.Equal("Sheep +5", Game.bonusLabel.text);
        GameObject blood = GameObject.Find("Blood");
        // The blood follows the goat and lasts between 5.9 s and 6.1 s.
        Assert.Same(Goat.transform, blood.transform.parent);
        Play(5.9f);
        Assert.True(blood);
        Play(0.2f);
        Assert.False(blood);
    }
}

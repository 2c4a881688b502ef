/*
 * Tests the goat bomb's countdown, the blast and the throw, the limit on bombs, and the explosive
 * and gas tank that blow up under the goat. Every test starts with a desktop round already past
 * its loading text. Timings are checked by playing just short of an expected moment and just past
 * it.
 */
using UnityEngine;
using Xunit;

public class BombTests : Engine
{
    public BombTests()
    {
        StartRound(RuntimePlatform.LinuxPlayer);
    }

    [Fact]
    public void ABombCountsDownThenThrowsTheThingsNearIt()
    {
        Transform barrel = GameObject.Find("Barrel1").transform;
        Transform car = GameObject.Find("Car").transform;
        Transform sheep = GameObject.Find("Sheep").transform;
        Vector3 barrelAt = barrel.position, carAt = car.position, sheepAt = sheep.position;
        Scenes.Button("BombButton");
        GoatBombScript bomb = Find<GoatBombScript>("GoatBomb");
        // The bomb is dropped within one unit of the goat.
        Assert.InRange(Vector3.Distance(bomb.transform.position, Goat.transform.position), 0, 1);
        Assert.Equal("5", Game.countingLabel.text);
        Assert.False(bomb.effect.activeSelf);
        // The label counts down from 5, one step per second, and goes empty at zero, when the
        // effect appears.
        for (int i = 4; i >= 1; i--)
        {
            Play(1);
            Assert.Equal(i.ToString(), Game.countingLabel.text);
        }
        Play(1);
        Assert.Equal(string.Empty, Game.countingLabel.text);
        GameObject effect = bomb.effect;
        Assert.True(effect.activeSelf);
        // Each bomb's effect is a different object from the effect on Game.goatBomb.
        Assert.NotSame(Game.goatBomb.GetComponent<GoatBombScript>().effect, effect);
        // Nothing moves for 0.9 s after the blast, and by 1.1 s the barrel is flying, so the throw
        // comes about a second later.
        Play(0.9f);
        Assert.Equal(barrelAt, barrel.position);
        Play(0.2f);
        Assert.True(barrel.rigidbody.velocity.magnitude > 1);
        Play(1);
        Assert.NotEqual(barrelAt, barrel.position);
        Assert.NotEqual(sheepAt, sheep.position);
        Assert.Equal(carAt, car.position);
        // A destroyed object converts to false: the bomb is gone 2.1 s after the blast, while its
        // effect lasts until between 2.1 s and 2.6 s.
        Assert.False(bomb);
        Assert.True(effect);
        Play(0.5f);
        Assert.False(effect);
    }

    [Fact]
    public void OnlyOneBombAtATimeAndFivePerFreeRound()
    {
        // The B key drops a bomb like the button; one step lets the press count for that frame.
        Input.PressKey(KeyCode.B);
        Host.Step();
        Assert.Equal("5", Game.countingLabel.text);
        // At 6.2 s the first bomb still exists, so the button is refused and the label stays
        // empty; by 6.6 s it is gone.
        Play(6.2f);
        Scenes.Button("BombButton");
        Assert.Equal(string.Empty, Game.countingLabel.text);
        Play(0.4f);
        // Bombs 2 to 5 each start a countdown; the sixth gets the limit message, which clears
        // within 1.1 s.
        for (int i = 2; i <= 5; i++)
        {
            Scenes.Button("BombButton");
            Assert.Equal("5", Game.countingLabel.text);
            Play(6.6f);
        }
        Scenes.Button("BombButton");
        Assert.Equal("Sorry, you only get\n 5 per round", Game.countingLabel.text);
        Play(1.1f);
        Assert.Equal(string.Empty, Game.countingLabel.text);
    }

    [Fact]
    public void AnExplosiveBlowsTheGoatUpAndItStandsUpAfterLanding()
    {
        GameObject explosive = GameObject.Find("Explosive");
        // Places the goat at the explosive so that it goes off on the next frames.
        Goat.transform.position = new Vector3(300, 1, 298.8f);
        Play(0.1f);
        Assert.Equal(GoatController.GoatState.kGoatStateExploding, Goat.State);
        Assert.True(Game.explosionEffect.activeSelf);
        Assert.Equal(explosive.transform.position, Game.explosionEffect.transform.position);
        Play(1);
        Assert.False(explosive);
        Assert.True(Goat.transform.position.y > 5);
        Play(0.5f);
        Assert.Equal(GoatController.GoatState.kGoatStateExplodingDown, Goat.State);
        string score = Game.scoreLabel.text;
        // A hit while the goat is falling from a blast adds no score.
        Goat.Hit(GameObject.Find("Car"));
        Assert.Equal(score, Game.scoreLabel.text);
        // After landing at about y = 1, the goat stays down for between 1.9 s and 2.1 s before it
        // is idle.
        Assert.True(PlayUntil(() => Goat.State == GoatController.GoatState.kGoatStateDeath, 30));
        Assert.InRange(Goat.transform.position.y, 0.95f, 1.05f);
        Play(1.9f);
        Assert.Equal(GoatController.GoatState.kGoatStateDeath, Goat.State);
        Play(0.2f);
        Assert.Equal(GoatController.GoatState.kGoatStateIdle, Goat.State);
        Assert.False(Game.explosionEffect.activeSelf);
        // The second explosion comes 2 s after the first; its effect is still showing 2.5 s later
        // and is gone by 3.1 s.
        Game.PlayExplosion(new GameObject("Explosive"));
        Play(2);
        Game.PlayExplosion(new GameObject("Explosive"));
        Play(2.5f);
        Assert.True(Game.explosionEffect.activeSelf);
        Play(0.6f);
        Assert.False(Game.explosionEffect.activeSelf);
    }

    [Fact]
    public void AGasTankExplodesOnTheGoatAndThrowsTheThingsAroundASecondLater()
    {
        Transform box = GameObject.Find("Box1").transform;
        // The box sits near the gas tank, which is swapped for Gas_Tank2; the box is thrown only
        // after about a second.
        box.position = new Vector3(275, 0.5f, 275);
        Goat.transform.position = new Vector3(270, 1, 278.8f);
        Play(0.1f);
        Assert.Null(GameObject.Find("Gas_Tank"));
        Assert.NotNull(GameObject.Find("Gas_Tank2"));
        Assert.Same(Goat.transform, Game.explosionEffect.transform.parent);
        Assert.True(Game.explosionEffect.activeSelf);
        Play(0.8f);
        Assert.Equal(new Vector3(275, 0.5f, 275), box.position);
        Play(0.2f);
        Assert.True(box.rigidbody.velocity.magnitude > 1);
    }
}

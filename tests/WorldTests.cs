/*
 * Checks the world's moving and reacting parts in a desktop round. Animals walk a direction set by
 * their type and facing, then stop to attack the goat when it touches them. The helicopter climbs,
 * flies a path and lands, and an explosion can replace it. The camera orbits the goat on a mouse
 * drag or a one-finger swipe, then eases back. Objects out of view hide their children and
 * collider, and the chapters menu drops its loading view.
 */
using UnityEngine;
using Xunit;

public class WorldTests : Engine
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test begins with a fresh round.
    /// </summary>
    public WorldTests()
    {
        StartRound(RuntimePlatform.LinuxPlayer);
    }

    [Fact]
    public void AnimalsWalkTheirWayAndAttackTheGoatOnTouch()
    {
        AnimalScript stag = Find<AnimalScript>("Stag");
        Vector3 at = stag.transform.position;
        Play(1);
        // The stag moves about four units a second along x.
        Assert.InRange(stag.transform.position.x - at.x, 3.9f, 4.1f);
        // After the type changes to elephant and the facing is turned 90 degrees, the animal moves
        // along minus x with no z drift, so type and facing together set its path.
        stag.animalType = AnimalScript.AnimalType.kElephant;
        stag.transform.rotation = Quaternion.Euler(0, 90, 0);
        at = stag.transform.position;
        Play(1);
        Assert.InRange(stag.transform.position.x - at.x, -4.1f, -3.9f);
        Assert.InRange(stag.transform.position.z - at.z, -0.1f, 0.1f);
        stag.animalType = AnimalScript.AnimalType.kLion;
        // The roar clip is added so that IsPlaying can report it during the attack.
        stag.animation.AddClip(new AnimationClip("roar", 1), "roar");
        DinosourScript dinosaur = Find<DinosourScript>("Dinosaur");
        Vector3 dinosaurAt = dinosaur.transform.position;
        at = stag.transform.position;
        Play(1);
        Assert.InRange(stag.transform.position.z - at.z, 3.9f, 4.1f);
        Assert.InRange(dinosaur.transform.position.x - dinosaurAt.x, -4.1f, -3.9f);

        // Placing the goat 1.2 units away counts as a touch that starts the attack.
        Goat.transform.position = stag.transform.position + new Vector3(-1.2f, 0, 0);
        Play(0.1f);
        at = stag.transform.position;
        Assert.True(stag.animation.IsPlaying("roar"));
        Assert.True(Goat.model.animation.IsPlaying("hit"));
        // The stag holds its place for 2.8 s and is walking again by 3 s.
        Play(2.8f);
        Assert.Equal(at, stag.transform.position);
        Play(0.2f);
        Assert.True(stag.animation.IsPlaying("walk"));
        Assert.NotEqual(at, stag.transform.position);
    }

    [Fact]
    public void TheSecondDinosaurWalksRightAndAttacks()
    {
        DinosourScript dinosaur = Find<DinosourScript>("Dinosaur");
        // With this type and a 90-degree facing, the dinosaur moves along minus z.
        dinosaur.type = DinosourScript.DinosourType.kDinosour2;
        dinosaur.transform.rotation = Quaternion.Euler(0, 90, 0);
        dinosaur.animation.AddClip(new AnimationClip("attack", 1), "attack");
        Vector3 at = dinosaur.transform.position;
        Play(1);
        Assert.InRange(dinosaur.transform.position.z - at.z, -4.1f, -3.9f);
        Assert.InRange(dinosaur.transform.position.x - at.x, -0.1f, 0.1f);
        Goat.transform.position = dinosaur.transform.position + new Vector3(0, -1, -1.2f);
        Play(0.1f);
        Assert.True(dinosaur.animation.IsPlaying("attack"));
        Assert.True(Goat.model.animation.IsPlaying("hit"));
    }

    [Fact]
    public void TheHelicopterClimbsFollowsItsPathAndLands()
    {
        HelicopterScript helicopter = Find<HelicopterScript>("Streetlight2Heli");
        Transform heli = helicopter.transform;
        heli.gameObject.SendMessage("Activate");
        // It climbs above 39 within five seconds without moving along x, and it is kinematic after
        // that.
        Assert.True(PlayUntil(() => heli.position.y > 39, 5));
        Assert.Equal(300, heli.position.x);
        Play(0.1f);
        Assert.True(heli.rigidbody.isKinematic);
        // The path goes along z to 260 first, then along x to 360, and it ends at a height of 40.
        Assert.True(PlayUntil(() => heli.position.z > 259.9f, 10));
        Assert.True(PlayUntil(() => heli.position.x > 359.9f, 10));
        Play(1);
        Assert.Equal(new Vector3(360, 40, 260), heli.position);

        // Landing turns off the first particle object and brings the helicopter down below 1.6.
        helicopter.Landed();
        Assert.False(helicopter.particles[0].activeSelf);
        Assert.True(PlayUntil(() => heli.position.y < 1.6f, 10));
    }

    [Fact]
    public void AHelicopterWithAnExplosionExplodesWhenItLands()
    {
        HelicopterScript helicopter = Find<HelicopterScript>("Streetlight2Heli");
        GameObject explosion = new GameObject("HeliExplosion");
        explosion.transform.parent = helicopter.transform;
        explosion.SetActive(false);
        helicopter.explosion = explosion;
        // Landing shows the explosion and detaches it, so it survives when the helicopter is
        // destroyed.
        helicopter.Landed();
        Assert.True(explosion.activeSelf);
        Assert.Null(explosion.transform.parent);
        Play(0.6f);
        // Unity's bool conversion is false for a destroyed object, so the helicopter is gone
        // within 0.6 s while the explosion remains.
        Assert.False(helicopter);
        Assert.True(explosion);
    }

    [Fact]
    public void AMouseDragTurnsTheCameraAroundTheGoatAndItEasesBack()
    {
        Transform camera = GameObject.Find("Main Camera").transform;
        Vector3 at = camera.position;
        float distance = Vector3.Distance(at, Goat.transform.position);
        Input.mouseButton0 = true;
        Input.SetAxis("Mouse X", 1);
        Play(0.2f);
        // The camera moves more than three units yet stays the same distance from the goat, so the
        // drag orbits it.
        Assert.True(Vector3.Distance(at, camera.position) > 3);
        Assert.InRange(Vector3.Distance(camera.position, Goat.transform.position), distance - 0.01f, distance + 0.01f);
        Input.mouseButton0 = false;
        Play(3);
        Assert.True(Vector3.Distance(at, camera.position) < 0.1f);

        // Once the game is over, a drag no longer turns the camera.
        Game.IsGameOver = true;
        Input.mouseButton0 = true;
        Play(0.2f);
        Assert.True(Vector3.Distance(at, camera.position) < 0.1f);
    }

    [Fact]
    public void AOneFingerSwipeTurnsTheCameraOnAPhone()
    {
        Application.platform = RuntimePlatform.Android;
        Transform camera = GameObject.Find("Main Camera").transform;
        Vector3 at = camera.position;
        var touch = new Touch();
        touch.phase = TouchPhase.Moved;
        touch.deltaPosition = new Vector2(20, 0);
        Input.touches.Add(touch);
        Play(0.2f);
        Assert.True(Vector3.Distance(at, camera.position) > 3);
        // The camera keeps turning while a touch is present.
        Input.touches.Add(touch);
        Vector3 turned = camera.position;
        Play(0.2f);
        Assert.NotEqual(turned, camera.position);
        // After the touches are cleared, the camera eases back as it does after a mouse release.
        Input.touches.Clear();
        Play(3);
        Assert.True(Vector3.Distance(at, camera.position) < 0.1f);
    }

    [Fact]
    public void OutOfViewForHalfASecondHidesChildrenAndCollider()
    {
        GameObject barn = GameObject.Find("Barn");
        Renderer roof = GameObject.Find("BarnRoof").renderer;
        barn.renderer.isVisible = false;
        Play(0.2f);
        // Becoming visible before half a second resets the timer, so the roof stays shown.
        barn.renderer.isVisible = true;
        Play(0.5f);
        Assert.True(roof.enabled);
        barn.renderer.isVisible = false;
        Play(0.4f);
        // At 0.4 s the collider is still on, and at 0.6 s the roof and collider are off while the
        // barn's own renderer stays on.
        Assert.True(barn.collider.enabled);
        Play(0.2f);
        Assert.False(roof.enabled);
        Assert.False(barn.collider.enabled);
        Assert.True(barn.renderer.enabled);
        barn.renderer.isVisible = true;
        // Becoming visible restores the roof and collider at once, with no play step needed.
        Assert.True(roof.enabled);
        Assert.True(barn.collider.enabled);
    }

    [Fact]
    public void ChaptersScriptHidesItsLoadingViewAtStart()
    {
        Host.Quit();
        // The loading view exists right after the scene starts and is gone after one short play.
        Host.Start("MainMenuScene");
        Assert.NotNull(GameObject.Find("ChaptersLoading"));
        Play(0.1f);
        Assert.Null(GameObject.Find("ChaptersLoading"));
        Assert.NotNull(GameObject.Find("ChaptersNormal"));
    }
}

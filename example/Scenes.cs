/*
 * Builds each scene's objects in code and wires them into the game's scripts: Register maps the
 * menu name to MainMenu and the three gameplay names to GamePlay, and Host runs the builder when
 * that scene loads. Each builder first empties Labels, and Label adds every new UILabel, so
 * Program watches only the current scene's labels. Thing, Effect and Animal make the props, the
 * goat's hidden effects and the animals, while Joystick and Button send the GameController what
 * touch input would.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's scenes, built in code as the engine would load them. Art, animation clips and sounds
/// are blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Emptied by each builder, so the previous scene's labels drop out even though Program's own
    /// map still holds them.
    /// </summary>
    public static readonly List<UILabel> Labels = new List<UILabel>();

    /// <summary>
    /// All three gameplay scenes get the same layout from GamePlay.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene("MainMenuScene", MainMenu);
        Host.RegisterScene("GamePlayScene1", GamePlay);
        Host.RegisterScene("GamePlayScene2", GamePlay);
        Host.RegisterScene("GamePlayScene3", GamePlay);
    }

    static GameObject Make(string name, Transform parent, Vector3 position)
    {
        var go = new GameObject(name);
        go.transform.position = position;
        go.transform.parent = parent;
        return go;
    }

    static UILabel Label(string name, Transform parent, string text)
    {
        // Registered in Labels so Program polls its text each frame.
        UILabel label = Make(name, parent, Vector3.zero).AddComponent<UILabel>();
        label.text = text;
        Labels.Add(label);
        return label;
    }

    /// <summary>
    /// A root prop with a box collider of the given size and a rigidbody; kinematic ones such as
    /// the Tree and the helicopter are left out of Program's blast list.
    /// </summary>
    static GameObject Thing(string name, Vector3 position, Vector3 size, bool kinematic)
    {
        GameObject go = Make(name, null, position);
        go.AddComponent<Collider>().size = size;
        Rigidbody body = go.AddComponent<Rigidbody>();
        body.isKinematic = kinematic;
        return go;
    }

    public static void MainMenu()
    {
        Labels.Clear();
        Controller controller = new GameObject("Controller").AddComponent<Controller>();
        controller.isProVersion = false;
        new GameObject("AdManager").AddComponent<AdManager>();
        controller.normal = new GameObject("Normal");
        controller.loadingTexture = new GameObject("Loading");
        controller.scoreLabel = Label("ScoreLabel", controller.normal.transform, string.Empty);
        ChaptersScript chapters = new GameObject("Chapters").AddComponent<ChaptersScript>();
        chapters.normal = Make("ChaptersNormal", chapters.transform, Vector3.zero);
        chapters.loading = Make("ChaptersLoading", chapters.transform, Vector3.zero);
    }

    public static void GamePlay()
    {
        Labels.Clear();
        // Centre y -0.5 with height 1 puts the top at y 0, and 251.5 ± 251.5 spans x and z from 0
        // to 503, so the props placed below stand on it.
        GameObject terrain = Make("Terrain", null, new Vector3(251.5f, -0.5f, 251.5f));
        terrain.tag = "TerrainTag";
        terrain.AddComponent<Collider>().size = new Vector3(503, 1, 503);

        GameController game = new GameObject("GameController").AddComponent<GameController>();
        Transform ui = game.transform;
        // All labels hang under the GameController's object; Score, Message, Cheer and
        // LoadingLabel start with text, so Program prints them on the first frame unless the game
        // hides or changes them.
        game.scoreLabel = Label("Score", ui, "Score: 0");
        game.timeLabel = Label("Time", ui, string.Empty);
        game.msgLabel = Label("Message", ui, "Time Up");
        game.bonusLabel = Label("Bonus", ui, string.Empty);
        game.cheerLabel = Label("Cheer", ui, "New High Score!");
        game.loadingLabel = Label("LoadingLabel", ui, "Loading...");
        game.countingLabel = Label("Counting", ui, string.Empty);
        game.missionsLabel = Label("Missions", ui, string.Empty);
        game.coinSpriteObject = Make("CoinSprite", ui, Vector3.zero);
        game.explosionEffect = Make("Explosion", null, Vector3.zero);
        game.gameObject.AddComponent<AudioSource>();

        GameObject bomb = GameObject.CreatePrefab("GoatBomb");
        bomb.AddComponent<Collider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        bomb.AddComponent<Rigidbody>();
        bomb.AddComponent<GoatBombScript>().effect = Make("BombEffect", bomb.transform, Vector3.zero);
        game.goatBomb = bomb;

        SoundManager sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        sound.gameObject.AddComponent<AudioSource>();
        // Reflection gives every public AudioClip field a blank clip named after the field, so a
        // clip field added to SoundManager needs no change here; the private sharedInstance is not
        // touched.
        foreach (var field in typeof(SoundManager).GetFields())
        {
            if (field.FieldType == typeof(AudioClip))
            {
                field.SetValue(sound, new AudioClip(field.Name));
            }
        }

        // A 2-high box centred at y 1 rests its base on the terrain at y 0; the Player tag is what
        // ObjectScript's collision check looks for.
        GameObject goat = Thing("Goat", new Vector3(250, 1, 250), new Vector3(1, 2, 1.5f), false);
        goat.tag = "Player";
        goat.rigidbody.mass = 100;
        GoatController controller = goat.AddComponent<GoatController>();
        controller.model = Make("GoatModel", goat.transform, goat.transform.position);
        Animation animation = controller.model.AddComponent<Animation>();
        // Added in GoatAnimations order, so index 0 is idle and 5 is howl; reordering this array
        // changes what each enum value plays. Lengths are in seconds.
        string[] clips = { "idle", "walk", "run", "hit", "death", "howl" };
        float[] lengths = { 1, 1, 0.8f, 0.5f, 1.5f, 2 };
        for (int i = 0; i < clips.Length; i++)
        {
            animation.AddClip(new AnimationClip(clips[i], lengths[i]), clips[i]);
        }
        controller.bloodEffect = GameObject.CreatePrefab("Blood");
        controller.bloodEffect.AddComponent<AutoDestructScript>();
        // Each effect is a child of the goat, built inactive by Effect for the game to switch on.
        controller.shockEffect = Effect("Shock", goat);
        controller.leavesEffect = Effect("Leaves", goat);
        controller.box2Effect = Effect("Box2Effect", goat);
        controller.redBarrelEffect = Effect("RedBarrelEffect", goat);
        controller.box1Effect = Effect("Box1Effect", goat);

        CameraScript camera = Make("Main Camera", null, new Vector3(250, 4, 242)).AddComponent<CameraScript>();
        camera.target = goat.transform;
        camera.speed = 5;

        // The Tree is 11 units from the goat along +z, 10 high and centred at y 5 so its base is
        // on the ground.
        Thing("Tree", new Vector3(250, 5, 261), new Vector3(2, 10, 2), true).AddComponent<ObjectScript>();
        Thing("Barrel1", new Vector3(256, 0.5f, 258), Vector3.one, false).AddComponent<ObjectScript>();
        // Both boxes share the name Box1 and sit on the goat's z line, 10 and 16 units to its -x
        // side.
        Thing("Box1", new Vector3(240, 0.5f, 250), Vector3.one, false).AddComponent<ObjectScript>();
        Thing("Box1", new Vector3(234, 0.5f, 250), Vector3.one, false).AddComponent<ObjectScript>();
        Thing("Sheep", new Vector3(244, 0.75f, 262), new Vector3(1, 1.5f, 1.5f), false).AddComponent<HumanScript>();
        Thing("Chicken", new Vector3(255, 0.25f, 254), new Vector3(0.5f, 0.5f, 0.5f), false).AddComponent<HumanScript>();
        Thing("Car", new Vector3(280, 1, 250), new Vector3(2, 2, 4), false).AddComponent<ObjectScript>();
        Thing("Trap", new Vector3(220, 0.1f, 280), new Vector3(1, 0.2f, 1), false).AddComponent<ObjectScript>();
        Thing("Gas_Tank", new Vector3(270, 1, 280), new Vector3(1, 2, 1), false).AddComponent<ObjectScript>();

        Animal("Stag", new Vector3(100, 1, 100), "walk", "hornAttack1").AddComponent<AnimalScript>();
        Animal("Dinosaur", new Vector3(100, 2, 400), "walk", "bite").AddComponent<DinosourScript>();
        GameObject explosive = Make("Explosive", null, new Vector3(300, 0.5f, 300));
        explosive.AddComponent<Collider>();
        explosive.AddComponent<ExplosiveScript>();

        // The kinematic helicopter follows hoMove along HeliPath, whose two waypoints lie 60 units
        // apart at height 40.
        GameObject heli = Thing("Streetlight2Heli", new Vector3(300, 1.5f, 200), new Vector3(4, 3, 8), true);
        heli.rigidbody.mass = 100;
        HelicopterScript helicopter = heli.AddComponent<HelicopterScript>();
        helicopter.particles = new GameObject[] { Make("Rotor", heli.transform, heli.transform.position) };
        helicopter.propellers = new Animator[] { helicopter.particles[0].AddComponent<Animator>() };
        PathManager path = Make("HeliPath", null, Vector3.zero).AddComponent<PathManager>();
        path.waypoints = new Transform[] { Make("Waypoint1", path.transform, new Vector3(300, 40, 260)).transform, Make("Waypoint2", path.transform, new Vector3(360, 40, 260)).transform };
        hoMove mover = heli.AddComponent<hoMove>();
        mover.pathContainer = path;
        mover.speed = 10;

        // A 6-unit cube centred at y 3 rests on the ground; the barn and its roof each carry a
        // Renderer for EnableDisable.
        GameObject barn = Make("Barn", null, new Vector3(400, 3, 400));
        barn.AddComponent<Collider>().size = new Vector3(6, 6, 6);
        barn.AddComponent<Renderer>();
        Make("BarnRoof", barn.transform, barn.transform.position).AddComponent<Renderer>();
        barn.AddComponent<EnableDisable>();
    }

    static GameObject Effect(string name, GameObject goat)
    {
        GameObject effect = Make(name, goat.transform, goat.transform.position);
        effect.SetActive(false);
        return effect;
    }

    static GameObject Animal(string name, Vector3 position, params string[] clips)
    {
        GameObject animal = Make(name, null, position);
        // Animals get a collider and an Animation with one-second clips, but no rigidbody.
        animal.AddComponent<Collider>().size = new Vector3(1.5f, 2, 3);
        Animation animation = animal.AddComponent<Animation>();
        foreach (string clip in clips)
        {
            animation.AddClip(new AnimationClip(clip, 1), clip);
        }
        return animal;
    }

    /// <summary>
    /// What EasyTouch's joystick sends to the GameController's object; the stick's x turns up to
    /// 90 degrees a second and its y moves up to 10 units a second.
    /// </summary>
    public static void Joystick(string message, float x, float y)
    {
        var move = new MovingJoystick();
        move.joystickAxis = new Vector2(x, y);
        // Example: Joystick(message, -1, 0) sends value (-90, 0) for a full left turn; (0, 1)
        // sends (0, 10), full speed forward.
        move.joystickValue = new Vector2(x * 90, y * 10);
        // Needs a gameplay scene loaded, as only GamePlay builds the GameController.
        GameController.SharedController().gameObject.SendMessage(message, move);
    }

    public static void Button(string buttonName)
    {
        // The button's name, such as JumpButton or BombButton, is the message argument.
        GameController.SharedController().gameObject.SendMessage("On_ButtonDown", buttonName);
    }
}

/*
 * Sets up EndlessScene for tests and plays runs, collisions, camera moves, effects and timers
 * frame by frame through Engine. RunSceneTest fills Resources prefabs (roads, the character,
 * magnet box), builds the scene's objects by name, and records logged exceptions in a static list
 * that every test asserts is empty. The order is Start() for the saved state, then extra prefabs,
 * then PrepareRun to register the scene builder, then Engine.LoadScene. Game events are static, so
 * their handlers are cleared before and after each test. Contacts are sent with SendMessage rather
 * than by the physics engine, so a test decides exactly when two objects touch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Base of the run-scene tests: builds the objects of "EndlessScene" that the scripts find or are
/// wired to, and the prefabs they load, as the scene and its prefabs would hold them.
/// </summary>
public abstract class RunSceneTest : GameTest, IDisposable
{
    /// <summary>
    /// Shared by every test and filled from any thread that logs. The constructor clears it, so
    /// each test sees only its own exceptions.
    /// </summary>
    protected static readonly List<string> Exceptions = new List<string>();
    static RunSceneTest()
    {
        // Subscribed once per process in the static constructor; subscribing again in each
        // instance would record every exception several times.
        Application.logMessageReceived += (m, s, t) => { if (t == LogType.Exception) Exceptions.Add(m + s); };
    }

    protected GameGUI Gui;
    protected GameObject Cam;

    protected RunSceneTest()
    {
        Exceptions.Clear();
        ClearEvents();
    }

    /// <summary>
    /// Hides the base Dispose, so the cleanup only runs when it is called through this type.
    /// </summary>
    public new void Dispose()
    {
        base.Dispose();
        ClearEvents();
    }

    /// <summary>The game's events are static: drops the handlers of a world's objects.</summary>
    static void ClearEvents()
    {
        // Every static non-public delegate field of GameEventManager is set to null. Otherwise
        // handlers of objects from an earlier test would be called when a later test raises an
        // event.
        foreach (FieldInfo f in typeof(GameEventManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
        // Reset with the events so that a tip dialog opened in one test does not carry over to the
        // next.
        TipConfig.bShowTipDialog = false;
    }

    /// <summary>An object under root at the path, made with its parents where missing; under a
    /// prefab the new objects stay out of the scene, as a prefab's children do.</summary>
    protected static GameObject Node(GameObject root, string path, params Type[] comps)
    {
        // The path is walked one part at a time, for example "Jishi Powerup
        // Panel/bianshenNode/highlight" creates up to three levels. Parts that already exist are
        // reused.
        Transform t = root.transform;
        foreach (string part in path.Split('/'))
        {
            Transform c = t.Find(part);
            if (c == null)
            {
                // An inactive root is taken to be a prefab. Its new children come through Asset
                // under a fresh Guid path, so each call gets a separate object.
                GameObject go = root.activeInHierarchy ? new GameObject(part) : Asset("_/" + Guid.NewGuid() + "/" + part, typeof(GameObject));
                go.transform.parent = t;
                c = go.transform;
            }
            t = c;
        }
        // Components go only on the last node. They are added on every call, so a second call with
        // the same type adds the component again.
        foreach (Type ty in comps) t.gameObject.AddComponent(ty);
        return t.gameObject;
    }

    static GameObject Asset(string path, Type type) => (GameObject)Resources.Load(path, type);

    /// <summary>Fills the prefab at a Resources path (under both ways the scripts load it).</summary>
    protected static void Prefab(string path, Action<GameObject> build)
    {
        // The same build runs on both loads, so a script gets a filled prefab whether it asks for
        // Object or for GameObject.
        build(Asset(path, typeof(UnityEngine.Object)));
        build(Asset(path, typeof(GameObject)));
    }

    /// <summary>The road prefabs named by PlatformGenerator's lists, in their folders: each with its
    /// two ends 10 apart and a "road1" box; the tutorial's start piece with its "lu2_10" box.</summary>
    static void Roads()
    {
        // An instance is needed only to read the default values of its private fields.
        PlatformGenerator names = new PlatformGenerator();
        foreach (FieldInfo f in typeof(PlatformGenerator).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
        {
            // The folder comes from the field name: "strAdventure…" and "strTutorial…" map to
            // Guankaroads, "strQteLoopTrunks" to qteroad, and names ending in TrunkArray to
            // newroad. Other fields and fields that are not string arrays are skipped.
            string folder = f.Name.StartsWith("strAdventure") || f.Name.StartsWith("strTutorial") ? "Guankaroads"
                : f.Name == "strQteLoopTrunks" ? "qteroad" : f.Name.EndsWith("TrunkArray") ? "newroad" : null;
            if (folder != null && f.GetValue(names) is string[] pieces)
                foreach (string piece in pieces)
                    Prefab(folder + "/" + piece, go =>
                    {
                        Node(go, "leftend");
                        // The ends are 10 apart on x, so each piece is 10 units long when the
                        // track is laid.
                        Node(go, "rightend").transform.localPosition = new Vector3(10, 0, 0);
                        Node(go, "road1", typeof(BoxCollider));
                    });
        }
        Prefab("Guankaroads/start", go => Node(go, "lu2_10", typeof(BoxCollider)));
    }

    protected static GameObject Item(string tag, string name = "item")
    {
        // Setting a tag fails for a tag the project does not define, so callers pass TagManager
        // constants or names like "Untagged".
        GameObject go = new GameObject(name) { tag = tag };
        go.AddComponent<BoxCollider>();
        return go;
    }

    /// <summary>What the physics engine sends when two colliders start to overlap.</summary>
    protected static void Touch(GameObject a, GameObject b)
    {
        // Both sides are told, as the physics engine would. DontRequireReceiver lets either object
        // lack an OnTriggerEnter method.
        a.SendMessage("OnTriggerEnter", b.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
        b.SendMessage("OnTriggerEnter", a.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>A collision of a with b on a's given side (in a's own axes).</summary>
    protected static void Hit(GameObject a, GameObject b, Vector3 side)
    {
        // The side is turned into world space by a's rotation; for an unrotated a, Vector3.back
        // gives a normal of (0, 0, -1). Only a receives the collision.
        var contact = new ContactPoint { normal = a.transform.rotation * side };
        a.SendMessage("OnCollisionEnter", new Collision { collider = b.GetComponent<Collider>(), contacts = new[] { contact } });
    }

    /// <summary>Whether an explosion ("baozha", pooled or loaded) stands at the point.</summary>
    protected static bool Blasted(Vector3 at) =>
        UnityEngine.Object.FindObjectsOfType<Transform>().Any(t => t.name.StartsWith("baozha") && (t.position - at).magnitude < 1e-3f);

    /// <summary>The character prefab GameLogic spawns for the id.</summary>
    protected static void Character(string id)
    {
        Prefab("Characters/" + id, go =>
        {
            // The tag is how RunScene and other scripts find the runner after the scene loads.
            go.tag = TagManager.Runner;
            go.AddComponent<Rigidbody>();
            go.AddComponent<BoxCollider>();
            go.AddComponent<Animation>();
            go.AddComponent<SkinnedMeshRenderer>();
            // Falling below y = -5 ends the run; the pit test moves the runner to -6.
            go.AddComponent<Runner>().gameOverY = -5f;
            // A linear jump curve makes the jump height easy to predict in the jump test.
            go.AddComponent<ActionCtrl>().jumpUpCurver = AnimationCurve.Linear(0, 0, 1, 1);
            go.AddComponent<AnimController>();
            go.AddComponent<RunnerParticles>();
        });
        Prefab("ColliderBox/MagnetBox", go => go.AddComponent<MagnetBox>());
    }

    /// <summary>Builds EndlessScene's objects: camera, UI, GameGUI, PlatformManager, GameLogic.</summary>
    protected void BuildRunScene()
    {
        Cam = new GameObject("Main Camera") { tag = "MainCamera" };
        // The tests depend on this field of view and start position: the candy star test projects
        // through this camera.
        Cam.AddComponent<Camera>().fieldOfView = 30f;
        Cam.AddComponent<Rigidbody>();
        Cam.AddComponent<CameraTrack>().startPosition = new Vector3(0, 0.9f, -2.5f);
        Cam.AddComponent<CameraTrick>();
        Cam.AddComponent<PeriodicShake>();
        GameObject ui = new GameObject("UI Root");
        ui.AddComponent<UIRoot>();
        // Both power-up nodes get the same four parts. The node itself is created first by its
        // highlight child, then given its UISprite.
        foreach (string node in new[] { "bianshenNode", "xuepingNode" })
        {
            Node(ui, "Jishi Powerup Panel/" + node + "/highlight");
            Node(ui, "Jishi Powerup Panel/" + node, typeof(UISprite));
            Node(ui, "Jishi Powerup Panel/" + node + "/gray", typeof(UISprite));
            Node(ui, "Jishi Powerup Panel/" + node + "/effect", typeof(TweenRotation));
        }
        foreach (string label in new[] { "ShouzhiWidget/tip", "Tip Container/Gem/Label", "Tip Container/Monster/Label",
                     "Gem Bar/Score", "Monster Bar/Score", "Score Group/Score", "Distance/Score" })
            Node(ui, label, typeof(UILabel));
        foreach (string sprite in new[] { "Touxiang", "Shapeshift Button", "Pause Button", "PausePanel/Libao Button", "Jump", "Attack" })
            Node(ui, sprite, typeof(UISprite));
        foreach (string path in new[] { "ShouzhiWidget/shouzhi", "ShouzhiWidget/attack icon", "ShouzhiWidget/jump icon",
                     "ShouzhiWidget/clear icon", "ShouzhiWidget/xueping icon", "RebornPanel/RebornTitle", "PausePanel/Continue Button",
                     "PausePanel/MainMenu Button", "PausePanel/Shop Button", "Red Blood" })
            Node(ui, path);
        Node(ui, "Tip Container/Tip", typeof(TweenScale));
        Node(ui, "RebornPanel/RebornPanelBg", typeof(TweenAlpha));
        Node(ui, "PausePanel/PausePanelBg", typeof(TweenAlpha));
        Node(ui, "Life Progress Bar", typeof(UISlider));

        GameObject guiGo = new GameObject("GameGUI");
        // Added while inactive, so the component's Awake waits until the object is switched on
        // again. By then every field below is assigned.
        guiGo.SetActive(false);
        Gui = guiGo.AddComponent<GameGUI>();
        Gui.pausePanel = Node(ui, "PausePanel");
        Gui.rebornPanel = Node(ui, "RebornPanel");
        Gui.redBlood = Node(ui, "Red Blood");
        Gui.scoreGroup = Node(ui, "Score Group");
        Gui.scoreGo = Node(ui, "Score Group/Score");
        Gui.pauseBtn = Node(ui, "Pause Button");
        Gui.lifeProgressBar = Node(ui, "Life Progress Bar");
        Gui.distanceGo = Node(ui, "Distance");
        Gui.btnJump = Node(ui, "Jump");
        Gui.btnAttack = Node(ui, "Attack");
        Gui.jumpBtn = Gui.btnJump.GetComponent<UISprite>();
        Gui.attackBtn = Gui.btnAttack.GetComponent<UISprite>();
        guiGo.SetActive(true);

        new GameObject("hudie");
        // The tag lets scripts and tests find the manager; the track pieces are laid as its
        // children.
        GameObject pm = new GameObject("PlatformManager") { tag = TagManager.PlatformManager };
        PlatformGenerator generator = pm.AddComponent<PlatformGenerator>();
        generator.water = new GameObject("water");
        generator.desertBuldings = new GameObject("desert buildings");

        GameObject logicGo = new GameObject("GameLogic") { tag = TagManager.GameLogic };
        // Inactive for the same reason as GameGUI: GameLogic sees the street screen id when it
        // wakes.
        logicGo.SetActive(false);
        logicGo.AddComponent<GameLogic>().iCurrentScreenId = GameState.GAMESCREEN_STREET;
        logicGo.SetActive(true);
    }

    /// <summary>After Start(): the character (index into the roster) to run, the road prefabs and the
    /// EndlessScene objects, for the next load of that scene.</summary>
    protected void PrepareRun(int character)
    {
        // The index picks both the roster entry and the prefab name below, so it must be between 0
        // and 4.
        GameState.iCurrentCharacter = character;
        GameData.bXMEanble = false;                         // the standard roster and worlds
        GameData.bLeftAttackOp = true;                      // attack on the left, jump on the right
        Roads();
        Character(new[] { "GGBond", "Feifei", "Bobe", "Slowpoke", "StrongPig" }[character]);
        // Only stored here. BuildRunScene runs on the next Engine.LoadScene("EndlessScene").
        Engine.Scenes["EndlessScene"] = BuildRunScene;
    }

    /// <summary>Starts the game as the host does, fills the prefabs, then loads EndlessScene with a run
    /// of the character and returns its runner once GameStart has been raised.</summary>
    protected Runner RunScene(int character, bool adventure, bool tutorial, Action prefabs = null)
    {
        Start();
        // Runs after Start(), so prefabs a test adds are in place before the scene loads them.
        prefabs?.Invoke();
        GameState.isAdventureMode = adventure;
        GameState.isTutorialMode = tutorial;
        PrepareRun(character);
        Engine.LoadScene("EndlessScene");
        // 0.2 s lets the scene start, raise GameStart and spawn the tagged runner found below.
        Engine.Run(0.2f);
        return GameObject.FindWithTag(TagManager.Runner).GetComponent<Runner>();
    }
}

public class RunTests : RunSceneTest
{
    [Fact]
    public void EndlessRunCollectsWithTheMagnetIsHurtFallsAndEnds()
    {
        Runner runner = RunScene(0, adventure: false, tutorial: false);
        runner.GetComponent<ActionCtrl>().StartRun();   // the pre-run panel's Go
        // Half a second lets the generator lay pieces under PlatformManager.
        Engine.Run(0.5f);
        Assert.True(GameObject.Find("PlatformManager").transform.childCount > 1);   // the track is laid
        PlayerPrefs.SetString("dtc_ids", "4,5,1");   // a day that drew the magnet and shield tasks
        DailyTaskConfig.LoadDailyTasks();

        GameObject magnet = Item(TagManager.Magnet);
        Touch(runner.gameObject, magnet);
        Assert.True(runner.IsStated(RunnerState.Magnet));
        // The magnet is still on at 4.5 s and off by 5.1 s, so it lasts between those two times.
        // The item is destroyed when picked up.
        Engine.Run(4.5f);
        Assert.True(runner.IsStated(RunnerState.Magnet));
        Engine.Run(0.6f);
        Assert.False(runner.IsStated(RunnerState.Magnet));
        Assert.True(magnet == null);

        int candy = GameData.LolipopPerGame, gems = GameData.GemPerGame;
        GameObject sweet = Item(TagManager.CandyRed, "candy");
        Touch(runner.gameObject, sweet);
        Assert.False(sweet.activeSelf);
        // A red candy adds one gem and some candy to the run's counters.
        Assert.Equal(gems + 1, GameData.GemPerGame);
        Assert.True(GameData.LolipopPerGame > candy);

        float hp = runner.lifeHP;
        Hit(runner.gameObject, Item(TagManager.RoadBlock), Vector3.back);
        // A road block hit head-on costs 20 HP and shows the red blood overlay.
        Assert.Equal(hp - 20, runner.lifeHP);
        Assert.True(Gui.redBlood.activeSelf);
        Touch(runner.gameObject, Item(TagManager.Protection));
        Assert.Equal(new[] { 1, 1 }, new[] { DailyTaskAttribute.DT_COLLECT_MAGNET, DailyTaskAttribute.DT_COLLECT_SHIELD }
            .Select(id => DailyTaskConfig.GetDailyTask(id).currentCount));

        // y = -6 is below the prefab's gameOverY of -5, so the next frames end the run.
        runner.transform.position = new Vector3(runner.transform.position.x, -6, 1);   // into a pit
        Engine.Run(1.5f);
        Assert.True(runner.IsStated(RunnerState.Dead));
        Assert.True(Gui.rebornPanel.activeSelf);
        // The game freezes behind the reborn panel with a time scale of 0.
        Assert.Equal(0f, Time.timeScale);

        GameObject.Find("GameLogic").GetComponent<GameLogic>().OnGameSceneReplayClick();   // no revival
        Engine.Run(0.3f);
        Assert.Equal(1f, Time.timeScale);
        // The result scene is not registered with Engine, so its load is recorded as the missing
        // scene.
        Assert.Equal("ResultScene", Engine.MissingScene);
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void TapJumpsAndTheLandingPlaysTheLandingClip()
    {
        Runner runner = RunScene(0, adventure: false, tutorial: false);
        runner.GetComponent<ActionCtrl>().StartRun();
        Engine.Run(0.2f);
        float y = runner.transform.position.y;
        // With attack set on the left, a touch at 90% of the width is a jump.
        runner.SendMessage("OnFingerDown", new FingerDownEvent { Position = new Vector2(Screen.width * 0.9f, Screen.height * 0.5f) });
        Engine.Run(0.4f);
        // The linear jump curve gives a height 0.5 above the start after 0.4 s, checked to three
        // decimals.
        Assert.Equal(y + 0.5f, runner.transform.position.y, 3);

        // Ground under the runner's feet (normal up) counts as a landing.
        Hit(runner.gameObject, Item(TagManager.Ground), Vector3.up);
        Assert.True(runner.animation.IsPlaying("landing"));   // AnimController hears Landed
        Assert.Equal(ActionState.Run, runner.GetComponent<ActionCtrl>().GetActionState());
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void MonsterPartedFromHurtsAndAnOilTankBurstsWhereItStood()
    {
        Runner runner = RunScene(0, adventure: false, tutorial: false);
        runner.GetComponent<ActionCtrl>().StartRun();
        float hp = runner.lifeHP;
        GameObject monster = Item(TagManager.Monster);
        Hit(runner.gameObject, monster, Vector3.back);
        // An exit without contact points must not throw; the earlier hit still costs 20 HP.
        runner.SendMessage("OnCollisionExit", new Collision { collider = monster.GetComponent<Collider>() });   // no contact points
        Engine.Run(0.3f);
        Assert.Equal(hp - 20, runner.lifeHP);

        GameObject tank = Item(TagManager.OilTank);
        tank.transform.position = runner.transform.position + new Vector3(3, 0, 0);
        Hit(runner.gameObject, tank, Vector3.back);
        // The blast appears where the tank stands, 3 units ahead, not where the runner is.
        Assert.Equal(tank.transform.position.x, GameObject.Find("baozha").transform.position.x, 3);
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void FunnelSpringEndsWithoutThePentagramCameraMove()
    {
        Runner runner = RunScene(0, adventure: false, tutorial: false);
        runner.GetComponent<ActionCtrl>().StartRun();
        GameObject spring = Item(TagManager.LinearSpring);
        LinearSpring path = spring.AddComponent<LinearSpring>();
        path.wayPoints = new[] { new GameObject("from").transform, new GameObject("to").transform };
        // The path starts at the runner and runs 3 units ahead along x, taking 0.5 s.
        path.wayPoints[0].position = runner.transform.position;
        path.wayPoints[1].position = runner.transform.position + new Vector3(3, 0, 0);
        path.duration = 0.5f;
        path.cameraTrickType = CameraTrickMethord.FunnelTrick;
        Vector3 cam = Cam.transform.position;

        Touch(runner.gameObject, spring);
        Engine.Run(1.5f);
        Assert.True(runner.transform.position.x > path.wayPoints[0].position.x + 2);   // carried along the path
        // The funnel trick may move the camera along x, but its height and depth stay the same.
        Assert.Equal(cam.y, Cam.transform.position.y);
        Assert.Equal(cam.z, Cam.transform.position.z);
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void CameraShakesStayAroundTheirPlaceAndARestartEndsThere()
    {
        RunScene(0, adventure: false, tutorial: false);
        Vector3 home = Cam.transform.position;
        PeriodicShake periodic = Cam.GetComponent<PeriodicShake>();
        RandomShake random = Cam.AddComponent<RandomShake>();
        PerlinShake perlin = Cam.AddComponent<PerlinShake>();
        periodic.duration = random.duration = perlin.duration = 2f;
        // The three kinds of shake are played in turn. Each gets 200 frames, with a second play at
        // frame 30 while it is still running.
        foreach (Action play in new Action[] { () => periodic.PlayShake(), random.PlayShake, perlin.PlayShake })
        {
            float far = 0;
            play();
            for (int i = 0; i < 200; i++)
            {
                if (i == 30) play();                      // again while it runs
                Engine.Frame();
                far = Mathf.Max(far, Vector3.Distance(home, Cam.transform.position));
            }
            // Even when played again, the camera stays within 0.15 of its place and ends exactly
            // there.
            Assert.InRange(far, 0f, 0.15f);               // within the magnitude of its place
            Assert.Equal(home, Cam.transform.position);
        }
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void TrackingCameraEasesTheRunnerDownTheViewThenEndsTheMove()
    {
        GameObject runner = Item(TagManager.Runner, "runner");
        runner.transform.position = new Vector3(10, 2, 0);
        GameObject go = new GameObject("tracking camera");
        Camera cam = go.AddComponent<Camera>();
        TTCameraTrack track = go.AddComponent<TTCameraTrack>();
        // With point = 0.2 the move eases the runner down to 20% of the view's height.
        track.cameraattribute = new TTCameraTrack.CameraAttribute { distance = 15, offsetHeight = 3, point = 0.2f, minDistance = 10, maxDistance = 20 };
        Engine.Frame();
        track.MoveCameraVertically();
        float low = 1;
        for (int i = 0; i < 60; i++)
        {
            Engine.Frame();
            low = Mathf.Min(low, cam.WorldToViewportPoint(runner.transform.position).y);
        }
        Assert.Equal(0.2f, low, 3);                       // eased down to a fifth of the view
        // Once the move ends the camera is at the runner plus (0.5, 0, -2.5).
        Assert.Equal(runner.transform.position + new Vector3(0.5f, 0, -2.5f), go.transform.position);   // and back: the move ended
    }

    [Fact]
    public void ParticleEffectGoesAfterItsTimeOrWhenItsLastSystemEnds()
    {
        GameObject timed = new GameObject("timed effect");
        timed.AddComponent<DestroyParticle>().time = 3f;
        GameObject effect = new GameObject("effect");
        ParticleSystem[] systems = { Node(effect, "spark", typeof(ParticleSystem)).GetComponent<ParticleSystem>(), Node(effect, "smoke", typeof(ParticleSystem)).GetComponent<ParticleSystem>() };
        foreach (ParticleSystem p in systems) p.Play();
        // An empty array makes the component find its systems among its children.
        effect.AddComponent<DestroyParticle>().particles = new ParticleSystem[0];   // found among its children
        Engine.Run(2f);
        systems[0].Stop();
        Engine.Run(0.5f);
        // At 2.5 s one system still plays and the 3 s timer has not run out, so both objects are
        // still there.
        Assert.True(timed != null && effect != null);
        systems[1].Stop();
        Engine.Run(0.6f);
        // By 3.1 s the timed object is gone, and so is the other one, as its last system stopped.
        Assert.True(timed == null && effect == null);
    }

    [Fact]
    public void EndlessTrackGoesThroughEachWorldOnceThenLoopsFromTheThird()
    {
        Runner runner = RunScene(0, adventure: false, tutorial: false);
        // The y and z keep the runner off the QTE lane while it is moved 2 units a frame. Up to
        // 3000 frames or 8 recorded worlds are stepped.
        runner.transform.position = new Vector3(0.5f, 0.44f, 0f);   // off the QTE lane
        var worlds = new List<int> { GameState.iCurrentGameScene };
        for (int i = 0; i < 3000 && worlds.Count < 8; i++)
        {
            runner.transform.position += new Vector3(2, 0, 0);
            Engine.Frame();
            if (GameState.iCurrentGameScene != worlds[^1]) worlds.Add(GameState.iCurrentGameScene);
        }
        // The first index whose world appeared earlier. For [1,2,3,4,3,4,3,4], wrap = 4.
        int wrap = Enumerable.Range(0, worlds.Count).First(i => worlds.IndexOf(worlds[i]) < i);   // a world comes again
        Assert.Contains(wrap, new[] { 4, 5 });
        Assert.All(worlds, w => Assert.InRange(w, 1, 5));
        // Everything from the wrap must repeat the list from its third entry. For
        // [1,2,3,4,5,3,4,5], wrap = 5, and Skip(2).Take(3) = Skip(5) = [3,4,5].
        Assert.Equal(worlds.Skip(2).Take(worlds.Count - wrap), worlds.Skip(wrap));
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void OilTankAndPunchedMonsterBlowUpWhereTheyStood()
    {
        Runner runner = RunScene(0, adventure: false, tutorial: false);
        GameObject tank = Item(TagManager.OilTank, "tank");
        tank.AddComponent<Animation>();
        tank.AddComponent<OilTank>();
        tank.transform.position = new Vector3(6, 0.5f, 1);
        Engine.Frame();
        // The tank receives the collision with the runner on its left side and blows up. The blast
        // is set at z 0.5, not at the tank's z of 1.
        Hit(tank, runner.gameObject, Vector3.left);
        Assert.True(Blasted(new Vector3(6, 0.5f, 0.5f)));

        GameObject monster = Item(TagManager.Monster, "monster");
        monster.transform.position = new Vector3(8, 0.5f, 1);
        GameObject punch = Item(TagManager.Untagged, "punch");
        punch.AddComponent<PunchBullet>();
        Hit(punch, monster, Vector3.right);
        // A punched monster's blast is raised 0.1 above where the monster stood.
        Assert.True(Blasted(new Vector3(8, 0.6f, 0.5f)));
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void EndlessTrackOfTheBuildWithTheIceWorldLaysEachWorldAtEachDifficulty()
    {
        Start();
        GameState.isAdventureMode = GameState.isTutorialMode = false;
        PrepareRun(0);
        // Set after PrepareRun, which sets it to false. The finally block below restores it, as
        // GameData is static and shared with other tests.
        GameData.bXMEanble = true;                          // six worlds in a random order, the pandas' roster
        Character("Panda");
        try
        {
            Engine.LoadScene("EndlessScene");
            Engine.Run(0.2f);
            Transform runner = GameObject.FindWithTag(TagManager.Runner).transform;
            runner.position = new Vector3(0.5f, 0.44f, 0f);   // off the QTE lane
            var worlds = new List<int> { GameState.iCurrentGameScene };
            // The loop also stops at the first exception, so a failure shows that exception rather
            // than a timeout.
            for (int i = 0; i < 4000 && worlds.Count < 9 && Exceptions.Count == 0; i++)
            {
                runner.position += new Vector3(2, 0, 0);
                Engine.Frame();
                if (GameState.iCurrentGameScene != worlds[^1]) worlds.Add(GameState.iCurrentGameScene);
            }
            Assert.Empty(Exceptions);
            // The first six worlds include each of 1 to 6 exactly once, in any order.
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, worlds.Take(6).OrderBy(w => w));   // past a wrap, every world is hard
            Assert.Equal(9, worlds.Count);
        }
        finally { GameData.bXMEanble = false; }
    }

    [Fact]
    public void EachThemeTriggerFadesOutTheBackgroundTheLastSwapBroughtIn()
    {
        Runner runner = RunScene(0, adventure: false, tutorial: false);
        GameObject first = Node(Cam, "first bg");
        first.tag = TagManager.CameraBackground;
        Node(first, "sky", typeof(Renderer));
        var triggers = new List<GameObject>();
        // Both triggers are created and wake in one frame before the runner touches them, 0.5 s
        // apart.
        foreach (string theme in new[] { "Desert", "Dungeon" })   // two triggers on the track, both started
        {
            Prefab("Themes/" + theme, go => Node(go, "sky", typeof(Renderer)));
            triggers.Add(Item("Untagged", theme));
            triggers[^1].AddComponent<TransformTheme>().nextBackground = (GameObject)Resources.Load("Themes/" + theme, typeof(GameObject));
        }
        Engine.Frame();
        foreach (GameObject trigger in triggers)
        {
            Touch(runner.gameObject, trigger);
            Engine.Run(0.5f);
        }
        // The first swap fades out and removes the starting background; the second removes the
        // Desert clone the first swap added.
        Assert.True(first == null);
        Assert.Null(Cam.transform.Find("Desert(Clone)"));
        // After both swaps only Dungeon's sky remains, fully opaque.
        Assert.Equal(1f, Cam.transform.Find("Dungeon(Clone)/sky").GetComponent<Renderer>().material.GetColor("_Color").a);
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void GhostFiresAfterItsAttackAndTheBallTrapSpinsItsBalls()
    {
        Runner runner = RunScene(0, adventure: false, tutorial: false);
        GameObject ghost = Item(TagManager.Monster, "ghost");
        ghost.AddComponent<Animation>();
        ghost.AddComponent<Ghost>();
        GameObject trap = Item(TagManager.Untagged, "trap");
        Transform balls = new GameObject("balls").transform;
        trap.AddComponent<RotateThornBalls>().rotateObject = balls;
        Engine.Frame();
        Touch(runner.gameObject, ghost);
        Touch(runner.gameObject, trap);
        Engine.Run(0.4f);
        // No bullet yet at 0.4 s; one exists by 0.8 s.
        Assert.Null(GameObject.Find("GhostBullet(Clone)"));   // the 1 s attack at double speed still plays
        Engine.Run(0.4f);
        Assert.NotNull(GameObject.Find("GhostBullet(Clone)"));
        Assert.True(balls.eulerAngles.y > 10);
        // Only the balls turn; the trap object keeps its rotation.
        Assert.Equal(Quaternion.identity, trap.transform.rotation);
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void PauseTappedAgainWhilePausedStillResumesAfterTheCountdown()
    {
        // The countdown panel prefab is filled before the scene loads, with a TweenAlpha on
        // Content and on each of its parts.
        Runner runner = RunScene(0, adventure: false, tutorial: false, () => Prefab("UI/Gamescene/CountDownPanel", go =>
        {
            Node(go, "Content", typeof(TweenAlpha));
            foreach (string part in new[] { "OutBorder", "InnerBorder", "Saoguang", "Num3", "Num2", "Num1" })
                Node(go, "Content/" + part, typeof(TweenAlpha));
        }));
        runner.GetComponent<ActionCtrl>().StartRun();
        Engine.Run(0.5f);
        // The time scale while running, which resuming must bring back.
        float scale = Time.timeScale;
        GameLogic logic = GameObject.Find("GameLogic").GetComponent<GameLogic>();
        logic.OnPauseButtonClick();
        logic.OnPauseButtonClick();                         // tapped again while paused
        Assert.Equal(0f, Time.timeScale);
        logic.OnContinueButtonClick();
        // Five seconds covers the countdown even though it runs in real time while game time is
        // stopped.
        Engine.Run(5f);                                     // the countdown, in real time
        Assert.Equal(scale, Time.timeScale);
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void CandyStarFliesFromWhereTheRunnerIsOnScreen()
    {
        Runner runner = RunScene(0, adventure: false, tutorial: false);
        GameObject ui = GameObject.Find("UI Root");
        // The star's target is created here so the candy has somewhere to send it.
        Node(ui, "ScoreBg");
        GameObject candy = Item(TagManager.CandyYellow, "candy");
        candy.AddComponent<Lolipop>();
        Engine.Frame();
        Camera cam = Cam.GetComponent<Camera>();
        // The runner is placed at 25% across and 75% up the screen, at the same depth.
        runner.transform.position = cam.ViewportToWorldPoint(new Vector3(0.25f, 0.75f, cam.WorldToViewportPoint(runner.transform.position).z));
        Touch(candy, runner.gameObject);                  // at a gold total of 0, a multiple of 50
        Vector3 star = ui.transform.Find("nengliangshouji(Clone)").localPosition;
        // From the centre of a 1920x1080 reference: (0.25 - 0.5) x 1920 = -480 and (0.75 - 0.5) x
        // 1080 = 270.
        Assert.Equal(-480f, star.x, 1);                   // of the 1920x1080 reference, from its centre
        Assert.Equal(270f, star.y, 1);
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void LabelEffectEndsOnItsEndPose()
    {
        new GameObject("UI Root").AddComponent<UIRoot>();
        LabelEffect effect = new GameObject("label").AddComponent<LabelEffect>();
        effect.UseTweenPos = effect.PosSpeedCurve = effect.UseTweenScale = effect.UseTweenRot = true;
        effect.PosCurve = effect.ScaleCurve = effect.RotCurve = AnimationCurve.Linear(0, 0, 1, 1);
        effect.m_EndPos = new Vector3(0, 100, 0);
        effect.m_EndScale = new Vector3(2, 2, 2);
        effect.m_EndRot = new Vector3(0, 0, 90);
        effect.TweenTime = 0.5f;                            // ends between two frames
        bool ended = false;
        effect.Play(Vector3.zero, callback: () => ended = true);
        Engine.Run(0.6f);
        // The callback fires and the final pose is exact even though 0.5 s falls between frames.
        Assert.True(ended);
        Assert.Equal(100f, effect.transform.localPosition.y, 2);
        Assert.Equal(2f, effect.transform.localScale.x, 2);
        Assert.Equal(90f, effect.transform.localEulerAngles.z, 1);
    }

    [Fact]
    public void TimersFireByTheirRules()
    {
        var log = new List<(string, float)>();
        // Every Tick and OnComplete is logged with its name and Time.time, so both order and
        // timing can be checked.
        Timer Make(string name, float period, TimerType type, int count = -1)
        {
            Timer t = TimerManager.GetInstance().CreateTimer(period, type, count);
            t.Tick += () => log.Add((name + " tick", Time.time));
            t.OnComplete += () => log.Add((name + " done", Time.time));
            return t;
        }
        // A count of 3 gives three ticks and then done. With no count the loop never completes.
        Timer once = Make("once", 0.5f, TimerType.Once), loop = Make("loop", 0.2f, TimerType.Loop, 3);
        Timer endless = Make("endless", 0.2f, TimerType.Loop), stopped = Make("stopped", 0.2f, TimerType.Once);
        Make("unstarted", 0.1f, TimerType.Once);
        foreach (Timer t in new[] { once, loop, endless, stopped }) t.Start();
        Engine.Run(0.1f);
        // Stopped at 0.1 s, before its first tick at 0.2 s, so it never logs. Its id is then
        // unknown to the manager.
        stopped.Stop();
        Engine.Run(0.3f);
        once.Restart();                                   // from zero again: fires at 0.9, not 0.5
        Engine.Run(1.6f);

        Assert.Equal(new[] { "loop tick", "loop tick", "loop tick", "loop done" },
            log.FindAll(e => e.Item1.StartsWith("loop")).ConvertAll(e => e.Item1));
        Assert.Equal(new[] { "once tick", "once done" }, log.FindAll(e => e.Item1.StartsWith("once")).ConvertAll(e => e.Item1));
        Assert.InRange(log.Find(e => e.Item1 == "once tick").Item2, 0.9f, 0.95f);
        // Ticking every 0.2 s over the 2 s run gives 9 or 10 ticks, depending on where the frames
        // fall.
        Assert.InRange(log.FindAll(e => e.Item1 == "endless tick").Count, 9, 10);
        Assert.DoesNotContain(log, e => e.Item1 == "endless done" || e.Item1.StartsWith("stopped") || e.Item1.StartsWith("unstarted"));
        Assert.Same(endless, TimerManager.GetInstance().GetTimer(endless.timerId));
        Assert.Null(TimerManager.GetInstance().GetTimer(stopped.timerId));
        // A negative id that was never issued returns null.
        Assert.Null(TimerManager.GetInstance().GetTimer(-7));

        int ticks = log.Count;
        Time.timeScale = 0f;                              // paused game time: nothing fires
        // Time is not reset after this, so the timers stay due yet nothing fires while game time
        // is stopped.
        Engine.Run(1f);
        Assert.Equal(ticks, log.Count);
    }
}

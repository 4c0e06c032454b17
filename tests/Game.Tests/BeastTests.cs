/*
 * Tests of the runner's animal shapes and of the QTE boss fight, stepped through engine frames and
 * simulated time. Swallow registers a beast prefab, starts an endless run, lays a pill on its
 * holder, has the runner touch it and waits 4 s for the shape change. The shape tests then find
 * the beast's script object and drive it with collisions, finger messages sent through
 * SendMessage, and more engine time. Qte moves the runner forward until the QTE panel shows. Press
 * then chooses the left or right button from each arrow sprite's name, so a test can answer an
 * arrow correctly or wrongly.
 */
using System;
using UnityEngine;
using Xunit;

public class BeastTests : RunSceneTest
{
    /// <summary>
    /// Registers the prefab under "Beasts/&lt;name&gt;". The beast script is added after the
    /// Rigidbody, BoxCollider and Animation that the shape uses.
    /// </summary>
    static void Beast(string name, Type script) => Prefab("Beasts/" + name, go =>
    {
        go.AddComponent<Rigidbody>();
        go.AddComponent<BoxCollider>();
        go.AddComponent<Animation>();
        go.AddComponent(script);
    });

    /// <summary>A pill on its holder, as the track carries it, after its Start.</summary>
    static GameObject Pill<TPill>(string tag) where TPill : Component
    {
        // The pill goes under a new holder object. Both the shown-or-hidden check (through the
        // holder's active flag) and the taken check (parent becomes null) depend on that holder.
        GameObject pill = Item(tag, "pill");
        pill.transform.parent = new GameObject("pill holder").transform;
        pill.AddComponent<TPill>();
        // One frame lets the pill's Start run, which decides whether it shows for the current
        // character.
        Engine.Frame();
        return pill;
    }

    /// <summary>An endless run of the character that touches the pill (on its holder) and waits for
    /// the change of shape.</summary>
    Runner Swallow<TPill>(int character, string tag, string beast, Type script) where TPill : Component
    {
        // The lambda adds the beast prefab while the run scene is set up, so it can be
        // instantiated when the pill is taken.
        Runner runner = RunScene(character, adventure: false, tutorial: false, () => Beast(beast, script));
        runner.GetComponent<ActionCtrl>().StartRun();
        GameObject pill = Pill<TPill>(tag);
        // This holds only when the character number matches the pill's beast. Character 0 with a
        // bear pill instead hides the holder, as the hidden-pill test checks.
        Assert.True(pill.activeInHierarchy);                // shown for this character
        Touch(runner.gameObject, pill);
        Engine.Run(4f);                                     // zoom, slow motion, change of shape
        // A taken pill has left its holder.
        Assert.True(pill.transform.parent == null);
        return runner;
    }

    [Fact]
    public void BearPillTurnsTheRunnerIntoABearForItsTime()
    {
        // Character 4 is the one that shows the bear pill.
        Runner runner = Swallow<BearPill>(4, TagManager.BearPill, "Bear", typeof(Bear));
        Bear bear = UnityEngine.Object.FindObjectOfType<Bear>();
        Assert.NotNull(bear);
        Assert.True(runner.IsStated(RunnerState.Bear));
        Assert.True(runner.transform.position.y > 1000);   // kept out of view while the bear runs
        Assert.Same(bear.transform, Cam.GetComponent<CameraTrack>().Target);

        // Places the bear on the ground at x 20. The later assert expects the runner back at this
        // spot, 0.5 higher: (20, 0.3, 1) becomes (20, 0.8, 1).
        bear.transform.position = new Vector3(20, 0.3f, 1);
        Engine.Run(5f);
        // Unity's overloaded == reports a destroyed bear as null. That means its time ran out
        // within the 4 s + 5 s since the touch.
        Assert.True(bear == null);
        Assert.False(runner.IsStated(RunnerState.Bear));
        Assert.Equal(new Vector3(20, 0.8f, 1), runner.transform.position);
        Assert.Same(runner.transform, Cam.GetComponent<CameraTrack>().Target);
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void BearThatFallsInAPitStopsItsTimerWithTheGame()
    {
        Swallow<BearPill>(4, TagManager.BearPill, "Bear", typeof(Bear));
        Bear bear = UnityEngine.Object.FindObjectOfType<Bear>();
        // y −1 is below the ground, so the bear falls and the game ends.
        bear.transform.position = new Vector3(20, -1, 1);
        Engine.Run(6f);
        // After 6 s the bear still exists, so its shape timer stopped when the game ended.
        Assert.True(bear != null);                          // its end of shape never came
        Assert.True(Gui.rebornPanel.activeSelf);
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void BearLandingSmashBlowsUpEachThingWhereItStood()
    {
        Swallow<BearPill>(4, TagManager.BearPill, "Bear", typeof(Bear));
        // The hit box prefab must be registered before the landing creates it.
        Prefab("ColliderBox/BearHitBox", go => { go.AddComponent<BoxCollider>(); go.AddComponent<BearHitBox>(); });
        Bear bear = UnityEngine.Object.FindObjectOfType<Bear>();
        // A finger-down message makes the bear jump. Its landing on the ground item below creates
        // the hit box.
        bear.SendMessage("OnFingerDown", new FingerDownEvent());
        Engine.Frame();                                     // the jump
        Hit(bear.gameObject, Item(TagManager.Ground), Vector3.up);
        GameObject box = UnityEngine.Object.FindObjectOfType<BearHitBox>().gameObject;
        Type[] things = { typeof(RoadBlock), typeof(ThornBall), typeof(DiChi), typeof(SimpleMonster), typeof(Missle) };
        for (int i = 0; i < things.Length; i++)
        {
            // SimpleMonster gets the Monster tag and every other type gets the RoadBlock tag, each
            // named after its type.
            GameObject thing = Item(things[i] == typeof(SimpleMonster) ? TagManager.Monster : TagManager.RoadBlock, things[i].Name);
            thing.AddComponent<Animation>();
            thing.AddComponent(things[i]);
            // Each thing stands 2 + i units ahead of the bear: x + 2 for RoadBlock, up to x + 6
            // for Missle.
            thing.transform.position = bear.transform.position + new Vector3(2 + i, 0, 0);
            Touch(box, thing);
            // Expects a blast at the thing's position offset by (0, 0.1, −0.5). The type name is
            // the failure message, so a failing row names itself.
            Assert.True(Blasted(thing.transform.position + new Vector3(0, 0.1f, -0.5f)), things[i].Name);
        }
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void PillOfAnotherCharacterIsHiddenAndCountsAsCandy()
    {
        Runner runner = RunScene(0, adventure: false, tutorial: false);   // the first character
        // For character 0, the bear pill's holder is inactive.
        Assert.False(Pill<BearPill>(TagManager.BearPill).transform.parent.gameObject.activeSelf);
        int gems = GameData.GemPerGame, candy = GameData.LolipopPerGame;
        Touch(runner.gameObject, Item(TagManager.DeerPill));
        Engine.Run(4f);
        // A deer pill taken by another character adds exactly one gem and one candy to this game's
        // counters.
        Assert.Equal((gems + 1, candy + 1), (GameData.GemPerGame, GameData.LolipopPerGame));
        Assert.False(runner.IsStated(RunnerState.Deer));
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void CranePillFliesTheRunnerAsAFlappyBirdForItsTime()
    {
        // Character 1 with a crane pill turns into the FlappyBird script on the "Crane" prefab.
        Runner runner = Swallow<CranePill>(1, TagManager.CranePill, "Crane", typeof(FlappyBird));
        FlappyBird bird = UnityEngine.Object.FindObjectOfType<FlappyBird>();
        // One finger object is used for all phases, so the bird sees a single drag from start to
        // end.
        var finger = new FingerGestures.Finger(0);
        void Move(FingerMotionPhase phase) => bird.SendMessage("OnFingerMove", new FingerMotionEvent { Finger = finger, Phase = phase });
        Move(FingerMotionPhase.Started);
        Move(FingerMotionPhase.Updated);
        Engine.Frame();
        // While the drag is held after one frame, the bird's vertical velocity is exactly 0.
        Assert.Equal(0f, bird.rigidbody.velocity.y);       // held up: no fall
        Move(FingerMotionPhase.Ended);
        Engine.Frame();
        Assert.True(bird.rigidbody.velocity.y < 0);        // let go: it drops

        int kills = GameData.MonsterNum;
        GameObject monster = Item(TagManager.Monster);
        monster.transform.position = bird.transform.position + new Vector3(3, 0, 0);
        // A collision from behind (Vector3.back) against a monster 3 units ahead.
        Hit(bird.gameObject, monster, Vector3.back);
        // The burst effect's x matches the monster's x to 3 decimal places.
        Assert.Equal(monster.transform.position.x, GameObject.Find("baozha").transform.position.x, 3);   // bursts where it was
        Engine.Frame();
        Assert.True(monster == null);
        Assert.Equal(kills + 1, GameData.MonsterNum);

        // The runner reappears 0.5 above the bird's position taken here, before the 5 s wait.
        Vector3 at = bird.transform.position;
        Engine.Run(5f);
        Assert.False(bird.gameObject.activeSelf);
        Assert.False(runner.IsStated(RunnerState.Crane));
        Assert.Equal(at + new Vector3(0, 0.5f, 0), runner.transform.position);
        Assert.Empty(Exceptions);
    }

    [Theory]
    [InlineData("Crane")]
    [InlineData("Deer")]
    [InlineData("Monkey")]
    public void BeastBurstsTheMonstersItStompsOrRamsWhereTheyStood(string beast)
    {
        // Maps the beast name to its script: Crane, Deer, otherwise Monkey.
        Type script = beast == "Crane" ? typeof(Crane) : beast == "Deer" ? typeof(Deer) : typeof(Monkey);
        // Character numbers per pill: crane 1, deer 3, monkey 2.
        if (beast == "Crane") Swallow<CranePill>(1, TagManager.CranePill, beast, script);
        else if (beast == "Deer") Swallow<DeerPill>(3, TagManager.DeerPill, beast, script);
        else Swallow<MonkeyPill>(2, TagManager.MonkeyPill, beast, script);
        // FindObjectOfType(Type) returns a UnityEngine.Object, so it is cast to Component to reach
        // its GameObject.
        GameObject form = ((Component)UnityEngine.Object.FindObjectOfType(script)).gameObject;
        Vector3 at = form.transform.position + new Vector3(3, 0, 0);
        GameObject stomped = Item(TagManager.Monster), rammed = Item(TagManager.Monster);
        // Both monsters stand at the same spot, 3 units ahead of the shape.
        stomped.transform.position = rammed.transform.position = at;

        // Vector3.up is a hit from above, a stomp. Vector3.back later is a ram from the front.
        Hit(form, stomped, Vector3.up);
        Assert.Equal(at.x, GameObject.Find("baozha").transform.position.x, 3);
        if (beast != "Crane")                               // the crane bursts whatever it meets
        {
            Hit(form, rammed, Vector3.back);
            // This effect is found by its instantiated name, which carries the "(Clone)" suffix.
            Assert.Equal(at.x, GameObject.Find("pengzhuang(Clone)").transform.position.x, 3);
        }
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void TigerStampsOnceInEachStrideOfItsRun()
    {
        Swallow<TigerPill>(0, TagManager.TigerPill, "IronTiger", typeof(IronTiger));
        IronTiger tiger = UnityEngine.Object.FindObjectOfType<IronTiger>();
        // The landing starts the run clip whose footsteps are counted.
        Hit(tiger.gameObject, Item(TagManager.Ground), Vector3.up);   // lands: the run clip starts
        // Clears the sound history so only footsteps from the next 2 s count.
        AudioController.History.Clear();
        Engine.Run(2f);
        // Exactly two "footbig" sounds in 2 s of running.
        Assert.Equal(2, AudioController.History.FindAll(id => id == "footbig").Count);
        Assert.Empty(Exceptions);
    }

    /// <summary>An endless run at the QTE depth until the fourth piece opens the QTE panel and, 3 s
    /// later, its arrows.</summary>
    QtePanel Qte(out Runner runner)
    {
        // The scene gets the QTE panel prefab with its child nodes, the arrow prefab, and the boss
        // enemy prefab.
        runner = RunScene(0, adventure: false, tutorial: false, () =>
        {
            Prefab("UI/Qte/Qte Panel", go =>
            {
                go.AddComponent<QtePanel>();
                foreach (string node in new[] { "Title Group/Sprite", "Progress Group/Indicator", "Arrow Group", "Left Button", "Right Button", "Entry Group/Kuang", "Entry Group/monster" })
                    Node(go, node);
                Node(go, "Progress Group/back/Fore", typeof(UISprite));
                Node(go, "Mask", typeof(TweenAlpha));
            });
            Prefab("UI/Qte/Qte Arrow", go => go.AddComponent<UISprite>());
            Prefab("Enemies/dhe", go => { go.AddComponent<Animation>(); go.AddComponent<QteDuhuane>(); });
        });
        runner.GetComponent<ActionCtrl>().StartRun();
        // Moves the runner 1 unit per frame until the panel shows, for at most 300 frames (300
        // units).
        for (int i = 0; i < 300 && !Gui.IsQtePanelShow(); i++)
        {
            runner.transform.position += new Vector3(1, 0, 0);
            Engine.Frame();
        }
        // The panel is found now, before the 3.1 s wait that covers the 3 s delay before its
        // arrows.
        QtePanel panel = UnityEngine.Object.FindObjectOfType<QtePanel>();
        Engine.Run(3.1f);
        Assert.False(Gui.jumpBtn.gameObject.activeSelf);
        // Sets HP to 30 as the baseline for the heal and no-heal asserts.
        runner.lifeHP = 30;
        return panel;
    }

    /// <summary>
    /// Returns the sprite name of the i-th child of "Arrow Group". Its prefix sets the direction
    /// and its suffix sets the state.
    /// </summary>
    static string Arrow(QtePanel panel, int i) => panel.transform.Find("Arrow Group").GetChild(i).GetComponent<UISprite>().spriteName;

    /// <summary>
    /// An arrow starting "qte_l" with right true gives true == true, so "Left Button". Any other
    /// arrow gives "Right Button". right false swaps the two.
    /// </summary>
    static void Press(QtePanel panel, int i, bool right) =>
        panel.transform.Find(Arrow(panel, i).StartsWith("qte_l") == right ? "Left Button" : "Right Button").SendMessage("OnClick");

    [Fact]
    public void QteBossIsBeatenByTheArrowsBeforeTheTimer()
    {
        QtePanel panel = Qte(out Runner runner);
        QteDuhuane boss = UnityEngine.Object.FindObjectOfType<QteDuhuane>();
        // Four correct presses, one per arrow.
        for (int i = 0; i < 4; i++) Press(panel, i, right: true);
        // Taps after the win must not throw, which the empty Exceptions list checks.
        foreach (string button in new[] { "Left Button", "Right Button" }) panel.transform.Find(button).SendMessage("OnClick");   // taps after the win
        Engine.Run(1f);
        Assert.True(boss.animation.IsPlaying("hurt"));
        Assert.True(runner.lifeHP > 30);                   // the win heals the runner
        Engine.Run(2f);
        // Within the 3 s after the win, both panel and boss are destroyed.
        Assert.True(panel == null && boss == null);
        Assert.True(Gui.jumpBtn.gameObject.activeSelf);
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void QteWrongArrowStartsTheSequenceAgainAndTheTimerEndsIt()
    {
        QtePanel panel = Qte(out Runner runner);
        Press(panel, 0, right: true);
        Press(panel, 1, right: false);
        // The wrongly answered second arrow shows its "_wrong" sprite.
        Assert.EndsWith("_wrong", Arrow(panel, 1));
        Engine.Run(0.2f);
        // Within 0.2 s, all four arrows are back to "_normal", so the sequence starts over.
        Assert.All(new[] { 0, 1, 2, 3 }, i => Assert.EndsWith("_normal", Arrow(panel, i)));
        Engine.Run(6f);
        // After 6 s more, the progress bar is empty: the timer ran out.
        Assert.Equal(0f, panel.transform.Find("Progress Group/back/Fore").GetComponent<UISprite>().fillAmount);
        for (int i = 0; i < 4; i++) Press(panel, i, right: true);   // the whole sequence, after the time ran out
        Engine.Run(3f);
        Assert.True(panel == null);
        // HP below 30 shows the late correct sequence gave no heal.
        Assert.True(runner.lifeHP < 30);                   // no win, no heal
        Assert.Empty(Exceptions);
    }
}

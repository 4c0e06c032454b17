/*
 * Tests the adventure level map, the run of a chosen level, level data and the tutorial. Pieces
 * moves the runner 1 unit per frame and records the track pieces that appear under
 * PlatformManager. TouchScreen holds one began touch for a single frame. The map test builds the
 * map scene by hand, calls PinchZoom's private TryLoadLevel through reflection to pick levels, and
 * follows the load into the run. The tutorial test walks five steps, each shown by ReadTip and
 * some opened by trigger boxes.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class LevelTests : RunSceneTest
{
    /// <summary>The names of the track pieces laid (all of them, or only the new ones) while the
    /// runner goes forward, in order.</summary>
    static List<string> Pieces(Runner runner, float distance, bool all)
    {
        // Track pieces are the children of PlatformManager.
        Transform track = GameObject.Find("PlatformManager").transform;
        // A piece is recorded only the first time it is seen, so pieces that stay in place are not
        // listed again.
        var seen = new HashSet<Transform>();
        var names = new List<string>();
        // Runs distance + 1 times: distance 200 checks x = 0 to 200, so 201 frames.
        for (float x = 0; x <= distance; x += 1)
        {
            for (int i = 0; i < track.childCount; i++)
                if (seen.Add(track.GetChild(i)) && (all || x > 0)) names.Add(track.GetChild(i).name);
            runner.transform.position += new Vector3(1, 0, 0);
            Engine.Frame();
        }
        return names;
    }

    static void TouchScreen()
    {
        Input.touches = new[] { new Touch { phase = TouchPhase.Began } };
        Engine.Frame();
        // The touch is cleared so later frames see no touch.
        Input.touches = new Touch[0];
    }

    [Fact]
    public void LevelPickedOnTheMapRunsItsTrackWithItsGoalsToTheFinish()
    {
        Start();
        GameState.isTutorialMode = false;                   // a player past the tutorial
        // Levels up to 3 are open.
        GameData.iCurrentMaxGuanka = 3;
        // Builds the map scene: UI root nodes, a LevelScene object, and a main camera with the
        // pinch, drag and zoom components.
        Engine.Scenes["NewGuanka"] = () =>
        {
            GameObject ui = new GameObject("UI Root");
            Node(ui, "Tips Panel");
            Node(ui, "back button");
            new GameObject("Level Scene").AddComponent<LevelScene>();
            GameObject map = new GameObject("Main Camera") { tag = "MainCamera" };
            map.AddComponent<Camera>();
            map.AddComponent<PinchRecognizer>();
            map.AddComponent<DragRecognizer>();
            map.AddComponent<PinchZoom>();
        };
        Engine.LoadScene("NewGuanka");
        Engine.Run(0.1f);
        PinchZoom zoom = Object.FindObjectOfType<PinchZoom>();
        zoom.SetIdealPos(zoom.transform.position);
        // TryLoadLevel is private, so reflection is used. Tap hands it a raycast hit on a level
        // button item named after the level.
        MethodInfo pick = typeof(PinchZoom).GetMethod("TryLoadLevel", BindingFlags.Instance | BindingFlags.NonPublic);
        void Tap(string button) => pick.Invoke(zoom, new object[] { new RaycastHit { collider = Item(TagManager.LevelButton, button).GetComponent<Collider>() } });

        // Level 9 is above the open maximum of 3, so the map stays loaded.
        Tap("9-1");                                         // not yet open
        Engine.Run(2f);
        Assert.Equal("NewGuanka", Application.loadedLevelName);
        PrepareRun(0);
        Tap("3-2");
        Engine.Run(3f);                                     // the camera flies in, then Loading
        Assert.Equal("EndlessScene", Application.loadedLevelName);
        Assert.True(GameState.isAdventureMode);
        // Picking "3-2" gives a current scene index of 2.
        Assert.Equal(2, GameState.iCurrentGameScene);
        UILabel gems = GameObject.Find("UI Root/Gem Bar/Score").GetComponent<UILabel>();
        // The bars show the level's goals: 40 for gems and 2 for monsters.
        Assert.Equal("0/40", gems.text);
        Assert.Equal("0/2", GameObject.Find("UI Root/Monster Bar/Score").GetComponent<UILabel>().text);

        Runner runner = GameObject.FindWithTag(TagManager.Runner).GetComponent<Runner>();
        TouchScreen();                                      // the first touch starts the level's run
        Touch(runner.gameObject, Item(TagManager.CandyBlue, "candy"));
        Engine.Frame();
        // One blue candy raises the gem bar to 1/40.
        Assert.Equal("1/40", gems.text);
        // Over 200 units the level lays its four pieces in order.
        Assert.Equal(new[] { "guanqia03-1(Clone)", "guanqia03-2(Clone)", "guanqia03-3(Clone)", "guanqia03-4(Clone)" },
            Pieces(runner, 200, all: true));

        Touch(runner.gameObject, Item(TagManager.StopCamera));   // the level's end
        Engine.Run(3.1f);
        Assert.Equal("AdvenResultScene", Engine.MissingScene);
        Assert.True(GameState.isAdventrueLevelDone);
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void AdventureRunThatFallsFailsTheLevelWithoutRevival()
    {
        AdventureLevelData.SetLevel(1, 1);
        Runner runner = RunScene(0, adventure: true, tutorial: false);
        TouchScreen();
        // y −6 puts the runner below the track, so it falls.
        runner.transform.position = new Vector3(2, -6, 1);
        Engine.Run(2f);
        Assert.Equal("AdvenResultScene", Engine.MissingScene);
        Assert.False(GameState.isAdventrueLevelDone);
        // A falling run in an adventure level shows no revival panel.
        Assert.False(Gui.rebornPanel.activeSelf);
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void ShotAfterTheFinishLeavesTheRunnerStopped()
    {
        AdventureLevelData.SetLevel(1, 1);
        Runner runner = RunScene(0, adventure: true, tutorial: false);
        TouchScreen();
        Touch(runner.gameObject, Item(TagManager.StopCamera));   // the level's end holds the runner
        float hp = runner.lifeHP;
        Hit(runner.gameObject, Item(TagManager.Bullet), Vector3.back);
        Engine.Run(0.5f);
        // After the finish, the bullet still takes 20 HP.
        Assert.Equal(hp - 20, runner.lifeHP);
        // The X position freeze bit is still set, so the runner stays stopped.
        Assert.True((runner.rigidbody.constraints & RigidbodyConstraints.FreezePositionX) != 0);
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void EveryLevelHasGoalsAndAChunkOrderWithinItsPieces()
    {
        // GetCurrentLevelTrunk is private. It is called through reflection on a generator created
        // with new.
        MethodInfo pieces = typeof(PlatformGenerator).GetMethod("GetCurrentLevelTrunk", BindingFlags.Instance | BindingFlags.NonPublic);
        var generator = new PlatformGenerator();
        for (int level = 1; level <= 26; level++)
        {
            AdventureLevelData.SetLevel(level, 1);
            string[] names = (string[])pieces.Invoke(generator, new object[] { level });
            // Every chunk index in the order is within 1 and the last index of the level's piece
            // names.
            Assert.All(AdventureLevelData.iCurrentChunkOrder, i => Assert.InRange(i, 1, names.Length - 1));
            Assert.True(AdventureLevelData.levelStarReq[level - 1] > 0);
            Assert.True(AdventureLevelData.levelMonsterReq[level - 1] >= 0);
        }
        Assert.Equal(26, AdventureLevelData.levelStarReq.Length);
        Assert.Equal(26, AdventureLevelData.levelMonsterReq.Length);
        int[] last = AdventureLevelData.iCurrentChunkOrder;
        AdventureLevelData.SetLevel(27, 1);                  // no such level: the order stays
        // For level 27, SetLevel leaves the previous order array in place (the same reference).
        Assert.Same(last, AdventureLevelData.iCurrentChunkOrder);
    }

    /// <summary>Reads each line of the shown tip once typed, clicking on after it.</summary>
    static List<string> ReadTip()
    {
        var lines = new List<string>();
        TutorialTipWidget widget = Object.FindObjectOfType<TutorialTipWidget>();
        UILabel label = widget.transform.Find("Label").GetComponent<UILabel>();
        // Reads at most 20 lines. The loop ends once the widget is destroyed, since Unity's ==
        // then reports null.
        for (int i = 0; i < 20 && widget != null; i++)
        {
            // 3 s lets the typewriter finish the line before it is read.
            Engine.Run(3f);
            if (widget == null) break;
            lines.Add(label.text);
            widget.SendMessage("OnClick");
        }
        return lines;
    }

    [Fact]
    public void FirstRunWalksTheTutorialStepsThenGoesToTheMenu()
    {
        // The tip widget prefab gets a typed label, an icon, an arrow and a fading mask.
        Runner runner = RunScene(0, adventure: true, tutorial: true, () => Prefab("UI/Tutorial Tip Widget", go =>
        {
            go.AddComponent<TutorialTipWidget>();
            Node(go, "Label", typeof(UILabel), typeof(TypewriterEffect));
            Node(go, "Icon");
            Node(go, "Tip Bg/Arrow");
            Node(go, "Mask", typeof(TweenAlpha));
        }));
        Engine.Run(0.5f);
        // Step 1's tip shows at the start. Steps 2 to 5 are opened by a TipBox trigger carrying
        // the step id.
        for (int step = 1; step <= 5; step++)
        {
            if (step > 1)
            {
                GameObject box = Item(TagManager.TipBox);
                box.AddComponent<TutorialTrigger>().iTutorialId = step;
                // One frame lets the trigger start before the runner touches it.
                Engine.Frame();
                Touch(runner.gameObject, box);
                Engine.Run(0.5f);
            }
            Assert.Equal(TutorialConfig.GetTips(step), ReadTip());
            if (step == 1)
            {
                GameObject book = Item(TagManager.GuideBook, "GuideBook" + GameGUI.GUIDE_ID_JUMP);
                Touch(runner.gameObject, book);                 // the game stops for a guided jump
                // The guide book sets the time scale to 0 until the guided jump.
                Assert.Equal(0f, Time.timeScale);
                Assert.Equal(TipConfig.guide_tip[0], Node(GameObject.Find("UI Root"), "ShouzhiWidget/tip").GetComponent<UILabel>().text);
                // A finger-down at 0.9 of the screen width is the jump the guide waits for. It
                // restores the time scale to 1.
                runner.SendMessage("OnFingerDown", new FingerDownEvent { Position = new Vector2(Screen.width * 0.9f, 0) });
                Assert.Equal(1f, Time.timeScale);
                Assert.False(book.activeSelf);
                GameObject zone = Item(TagManager.TipBox);
                zone.AddComponent<CameraTutorial>().type = 1;   // zoom in on the runner
                Touch(runner.gameObject, zone);
                Engine.Run(0.6f);
                // Camera zone type 1 brings the field of view to 10, within one decimal place, in
                // 0.6 s.
                Assert.Equal(10f, Cam.GetComponent<Camera>().fieldOfView, 1);
            }
            if (step < 5)
                Assert.Equal("tutor_" + step + "(Clone)", Pieces(runner, 15, all: false)[0]);
        }
        Assert.False(GameState.isTutorialMode);
        Engine.Run(2f);
        Assert.Equal("MainScene", Engine.MissingScene);
        Assert.Empty(Exceptions);
    }
}

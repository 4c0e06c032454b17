/*
 * Tests game startup and the two loading scenes. StartLogged captures console output around
 * GameTest's Start, which returns the first scene the engine cannot build, and restores
 * Console.Out even if Start throws. The first test starts twice in a row, so the second run sees
 * the state the first one saved. The second test sets preloadLevelName to "Next", which has no
 * scene, and runs frames until the engine reports it missing, which shows that the loading screen
 * tried to load it.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    /// <summary>Runs the start as the host does and returns the first scene it cannot build, with what it printed.</summary>
    (string scene, string output) StartLogged()
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        // The tuple's elements are evaluated left to right, so the output is read only after Start
        // has finished printing.
        try { return (Start(), output.ToString()); }
        finally { Console.SetOut(console); }
    }

    [Fact]
    public void FirstStartGoesToTutorialRunAndLaterStartToMainMenu()
    {
        GameState.isTutorialMode = false;
        var (scene, output) = StartLogged();
        Assert.Equal("EndlessScene", scene);
        Assert.Matches("(?s)Scene: SplashScene.*Scene: LoadingResScene", output);
        Assert.True(GameState.isTutorialMode);
        Assert.Equal("EndlessScene", GameState.preloadLevelName);
        Assert.True(PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_CLEARENEMY).count >= 1);
        Assert.True(PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_XUEPING).count >= 1);

        (scene, output) = StartLogged();
        Assert.Equal("MainScene", scene);
        Assert.Matches("(?s)Scene: SplashScene.*Scene: LoadingResScene", output);
        Assert.Equal("MainScene", GameState.preloadLevelName);
    }

    [Fact]
    public void LoadingScreensShowTipFillProgressAndLoadPreloadLevel()
    {
        GameState.preloadLevelName = "Next";
        Engine.LoadScene("LoadingResScene");
        LoadSceneSync sync = GameObject.Find("LoadSceneSync").GetComponent<LoadSceneSync>();
        // At most 200 frames are run, so a loading screen that never finishes fails the assert
        // instead of hanging.
        for (int i = 0; i < 200 && Engine.MissingScene == null; i++) Engine.Frame();
        Assert.Equal("Next", Engine.MissingScene);
        Assert.Contains(sync.tips2Label.text, LoadSceneSync.tipscontent);
        Assert.StartsWith("Loading 100%", sync.tips1Label.text);

        Engine.LoadScene("Loading");
        LoadLevelAsync async = GameObject.Find("LoadLevelAsync").GetComponent<LoadLevelAsync>();
        for (int i = 0; i < 200 && Engine.MissingScene == null; i++) Engine.Frame();
        Assert.Equal("Next", Engine.MissingScene);
        // The "Tips：" prefix, which uses a full-width colon, is removed before looking up the tip
        // text.
        Assert.Contains(async.tipsLabel.text.Substring("Tips：".Length), LoadLevelAsync.tipscontent);
        Assert.Equal(1f, async.progressBar.value);
        Assert.NotNull(async.bg.mainTexture);
    }
}

// The start: plays the engine's part for the game scripts. It creates the first scene's objects,
// runs frames, and on each scene load creates that scene's script objects where the source states them.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    /// <summary>Creates a GameObject under an optional parent.</summary>
    public static GameObject Make(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        return go;
    }

    static T Widget<T>(string name, Transform parent) where T : Component
    {
        return Make(name, parent).AddComponent<T>();
    }

    /// <summary>Fills Engine.Scenes with the scenes whose objects the scripts state.</summary>
    public static void RegisterScenes()
    {
        Engine.Scenes.Clear();
        Engine.Scenes["Start"] = () =>
        {
            Make("Launcher").AddComponent<RunAssetsBundle>();
            GameObject stats = Make("StatsForCompany");
            stats.AddComponent<LogClientConnect>();
            stats.AddComponent<TDGAUtils>();
            stats.AddComponent<EnergyCounter>();
            stats.AddComponent<ClientConnect>();
        };
        Engine.Scenes["SplashScene"] = () => Make("Splash").AddComponent<SplashScene>();
        Engine.Scenes["LoadingResScene"] = () =>
        {
            Transform root = Make("UI Root").transform;
            LoadSceneSync loader = Make("LoadSceneSync", root).AddComponent<LoadSceneSync>();
            loader.tips1Label = Widget<UILabel>("Tips1", root);
            loader.tips2Label = Widget<UILabel>("Tips2", root);
        };
        Engine.Scenes["Loading"] = () =>
        {
            Transform root = Make("UI Root").transform;
            LoadLevelAsync loader = Make("LoadLevelAsync", root).AddComponent<LoadLevelAsync>();
            loader.tipsLabel = Widget<UILabel>("Tips", root);
            loader.progressBar = Widget<UISlider>("Progress", root);
            loader.bg = Widget<UITexture>("Background", root);
        };
        foreach (string name in new System.Collections.Generic.List<string>(Engine.Scenes.Keys))
        {
            Action build = Engine.Scenes[name];
            Engine.Scenes[name] = () => { Console.WriteLine("Scene: " + name); build(); };
        }
    }

    /// <summary>Starts the game on a data folder and runs frames until a scene the host cannot build is asked for.</summary>
    public static string Run(string dataPath, float maxSeconds = 60f)
    {
        Engine.Reset(dataPath);
        RegisterScenes();
        Engine.LoadScene("Start");
        float t = 0f;
        while (Engine.MissingScene == null && t < maxSeconds)
        {
            Engine.Frame();
            t += 1f / 45f;
        }
        return Engine.MissingScene;
    }

    public static int Main(string[] args)
    {
        string data = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "data");
        using Servers.GameServer game = new Servers.GameServer();
        using Servers.LogServer log = new Servers.LogServer();
        // The servers' addresses are settings: here they point at the stand-ins on this machine.
        ClientConnect.host = game.AddressFor(ClientConnect.host);
        LogClientConnect.host = log.AddressFor(LogClientConnect.host);
        string scene = Run(data);
        Console.WriteLine("Tutorial run: " + GameState.isTutorialMode + ", clear-enemy: "
            + PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_CLEARENEMY).count + ", blood vial: "
            + PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_XUEPING).count);
        Console.WriteLine(scene == null ? "The run ended without a scene load." : "Scene \"" + scene + "\": its objects are not stated by the source; the run ends here.");
        return 0;
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game started as the program starts it (GameHost: the scene, the commands), on fresh data
/// and web folders, with its frames stepped without waiting.
/// </summary>
public sealed class TestGame : IDisposable
{
    static Dictionary<FieldInfo, object> initialStatics;

    public readonly string DataDir;
    public readonly string WebDir;
    public readonly StringWriter Output = new StringWriter();
    public GameHost Host;

    public TestGame(string dataDir = null, bool web = true, int seed = 1, string webDir = null)
    {
        DataDir = dataDir ?? Directory.CreateTempSubdirectory("game-data").FullName;
        WebDir = webDir;
        if (WebDir == null)
        {
            WebDir = Directory.CreateTempSubdirectory("game-web").FullName;
            CopyFolder(Path.Combine(AppContext.BaseDirectory, "web"), WebDir);
        }
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        Environment.SetEnvironmentVariable("GAME_WEB_DIR", web ? WebDir : null);
        ResetStatics();
        UnityEngine.Random.InitState(seed);
        Application.output = Output;
        Host = new GameHost(Output, Frames);
    }

    /// <summary>The game's own static state (its singletons) as a newly started program has it.</summary>
    static void ResetStatics()
    {
        IEnumerable<FieldInfo> fields = typeof(GameEngine).Assembly.GetTypes()
            .Where(t => !t.ContainsGenericParameters)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(f => !f.IsLiteral && !f.IsInitOnly);
        if (initialStatics == null)
        {
            foreach (Type t in typeof(GameEngine).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
                RuntimeHelpers.RunClassConstructor(t.TypeHandle);
            initialStatics = fields.ToDictionary(f => f, f => f.GetValue(null));
        }
        foreach (var pair in initialStatics) pair.Key.SetValue(null, pair.Value);
    }

    static void CopyFolder(string from, string to)
    {
        foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(to, Path.GetRelativePath(from, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
    }

    public void Frames(int n)
    {
        for (int i = 0; i < n && !Application.isQuitting; i++) GameHost.Frame();
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    public string Do(params string[] commands)
    {
        int start = Output.GetStringBuilder().Length;
        foreach (string c in commands) Host.Execute(c);
        return Output.ToString().Substring(start);
    }

    public string Screen() => Do("show");

    /// <summary>Runs the commands and returns what the engine logged meanwhile.</summary>
    public string Log(params string[] commands)
    {
        TextWriter stderr = Console.Error;
        var log = new StringWriter();
        Console.SetError(log);
        try { Do(commands); }
        finally { Console.SetError(stderr); }
        return log.ToString();
    }

    /// <summary>A restart of the program on the same data and web folders.</summary>
    public TestGame Restart(bool web = true) => new TestGame(DataDir, web, webDir: WebDir);

    public void Dispose() { }
}

// Test helpers: the example's scene with the shipped or a given configuration, a private
// preferences folder, the player's input and the log.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    public static void Start(string configuration = null, int seed = 1, string dataPath = null)
    {
        Application.persistentDataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "wallgame-tests", Guid.NewGuid().ToString("N"));
        UnityEngine.Random.seed = seed;
        Scene.Build(configuration == null ? Resources.Load<TextAsset>("Configuration") : new TextAsset(configuration));
    }

    // The shipped configuration with more templates at the end of its root.
    public static void StartWith(string templates)
    {
        Start(Resources.Load<TextAsset>("Configuration").text.Replace("</root>", templates + "</root>"));
    }

    public static void Wait(float seconds) { Engine.Run(seconds); }

    public static void Click(string name) { Assert.True(Scene.Click(name), name); Engine.Step(); }

    public static T Find<T>(string name) where T : TemplateBase { return TemplateRoot.Instance.FindTemplate<T>(name); }

    public static string Label(string name) { return GameObject.Find(name).GetComponent<UILabel>().text; }

    public static bool Active(string name) { return GameObject.Find(name) != null; }

    // Runs the action and returns what it wrote to the error log, or what it printed.
    public static string Errors(Action action) { return Capture(action, Console.Error, Console.SetError); }

    public static string Output(Action action) { return Capture(action, Console.Out, Console.SetOut); }

    private static string Capture(Action action, TextWriter writer, Action<TextWriter> redirect)
    {
        StringWriter log = new StringWriter();
        redirect(log);
        try { action(); } finally { redirect(writer); }
        return log.ToString();
    }
}

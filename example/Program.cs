// The start: builds the scene, then plays it from the lines typed on standard input.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        // With a path as the first argument the configuration is read from that file; otherwise it
        // is loaded from the Resources folder under the name Configuration.
        TextAsset configuration = args.Length > 0 ? new TextAsset(File.ReadAllText(args[0])) : Resources.Load<TextAsset>("Configuration");
        Scene.Build(configuration);
        string line;
        // Reading stops at the end of input, or as soon as the application is quitting after a
        // step.
        while (!Application.isQuitting && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            // The key joins the command to its word count, so "press 100 200" becomes "press3". A
            // wrong number of arguments falls through to the usage line.
            switch (words[0] + words.Length)
            {
                case "wait2": Engine.Run(Number(words[1])); break;
                // Press, drag and release only set the input state and run no frame, so their
                // effect shows on the next wait or click.
                case "press3": Input.mouseDown = true; Input.mousePosition = new Vector3(Number(words[1]), Number(words[2])); break;
                case "drag3": Input.mousePosition = new Vector3(Number(words[1]), Number(words[2])); break;
                case "release1": Input.mouseDown = false; break;
                case "click2":
                    if (!Scene.Click(words[1])) Console.WriteLine("no active object " + words[1]);
                    // One frame runs after every click, even when no object was found.
                    Engine.Step();
                    break;
                case "board1": Console.Write(Scene.Board()); break;
                case "show1": Console.Write(Scene.Show()); break;
                default: Console.WriteLine("lines: wait S | press X Y | drag X Y | release | click NAME | board | show"); break;
            }
        }
        // Quit sends OnApplicationQuit once; it is skipped if a script already quit during a step.
        if (!Application.isQuitting) Application.Quit();
    }

    private static float Number(string word)
    {
        // The invariant culture makes "0.5" parse whatever the machine's locale. Text that is not
        // a number throws FormatException, and nothing here catches it.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }
}

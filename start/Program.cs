using UnityEngine;

// The engine's part of a start: the boot scene's "MainObject" with Main, then the frame loop for the asked frames
// (first argument, default 900) or until Application.Quit. Debug.Log prints the log.
public static class Program
{
    public static void Main(string[] args)
    {
        int frames = 900;
        if (args.Length > 0 && !int.TryParse(args[0], out frames))
        {
            System.Console.Error.WriteLine("usage: start [frames]");
            return;
        }
        Engine.Reset();
        new GameObject("MainObject").AddComponent<global::Main>();
        Engine.Run(frames);
    }
}

// The start: does Unity's part for the scripts. It loads scene 0, runs the player loop at about
// 30 frames a second in real time and takes one command a line from standard input (see README).
using System;
using System.Collections.Concurrent;
using System.Threading;

public static class Program
{
    public static int Main(string[] args)
    {
        var lines = new BlockingCollection<string>();
        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        });
        reader.IsBackground = true;
        reader.Start();
        var host = new Host(Host.DefaultUniverseFile, true);
        host.Start();
        while (!host.quit)
        {
            string line;
            if (lines.TryTake(out line)) host.Execute(line);
            else if (lines.IsCompleted) break;
            else host.RunFrames(1);
        }
        return 0;
    }
}

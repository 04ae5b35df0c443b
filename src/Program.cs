using UnityEngine;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;

/// <summary>
/// Starts the game and runs its frames in real time, 60 a second, taking the player's typed
/// commands from standard input, one a line, until "quit", the end of input or Application.Quit.
/// </summary>
public class Program
{
    public static void Main(string[] args)
    {
        BlockingCollection<string> lines = new BlockingCollection<string>();
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Add(line);
            }
            lines.CompleteAdding();
        });
        reader.IsBackground = true;

        Stopwatch clock = Stopwatch.StartNew();
        long frames = 0;
        Action<int> runFrames = n =>
        {
            for (int i = 0; i < n && !Application.isQuitting; i++)
            {
                long due = (long)((frames + 1) * GameHost.FRAME_TIME * 1000);
                long wait = due - clock.ElapsedMilliseconds;
                if (wait > 0)
                {
                    Thread.Sleep((int)wait);
                }
                GameHost.Frame();
                frames++;
            }
        };

        GameHost host = new GameHost(Console.Out, runFrames);
        reader.Start();
        while (!Application.isQuitting)
        {
            string line;
            if (lines.TryTake(out line))
            {
                if (!host.Execute(line))
                {
                    break;
                }
            }
            else if (lines.IsCompleted)
            {
                break;
            }
            else
            {
                runFrames(1);
            }
        }
        Console.Out.Flush();
    }
}

// Stand-in for the host's part of a Unity player (not the real engine): boots the first scene, runs frames in
// real time and feeds the commands read from standard input to StubPlayer.Commands.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Text;
using System.Threading;
using UnityEngine;

namespace StubPlayer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.InputEncoding = new UTF8Encoding(false);
            Console.OutputEncoding = new UTF8Encoding(false);
            BlockingCollection<string> lines = new BlockingCollection<string>();
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null)
                {
                    lines.Add(line);
                }
                lines.CompleteAdding();
            });
            reader.IsBackground = true;
            reader.Start();

            Commands commands = new Commands();
            commands.Boot();
            bool echo = Console.IsInputRedirected;
            Stopwatch clock = Stopwatch.StartNew();
            while (!commands.Quit)
            {
                double frameStart = clock.Elapsed.TotalMilliseconds;
                StubEngine.RunFrame();
                string cmd;
                while (!commands.Quit && lines.TryTake(out cmd))
                {
                    if (echo)
                    {
                        Console.Out.WriteLine("> " + cmd);
                    }
                    Console.Out.Write(commands.Execute(cmd));
                    Console.Out.Flush();
                }
                if (lines.IsCompleted)
                {
                    break;
                }
                int rest = (int)(1000.0 / 30 - (clock.Elapsed.TotalMilliseconds - frameStart));
                if (rest > 0)
                {
                    Thread.Sleep(rest);
                }
            }
            commands.Shutdown();
            return 0;
        }
    }
}

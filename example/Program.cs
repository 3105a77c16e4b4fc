// The example host: dotnet run --project example -- SCENE.json [frames]
using System;
using System.IO;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: example SCENE.json [frames]");
                // Exit code 2 means the scene path was missing.
                return 2;
            }
            // The frame count defaults to 10, and int.Parse throws on a non-numeric second
            // argument.
            int frames = args.Length > 1 ? int.Parse(args[1]) : 10;
            SceneHost.StartModule();
            var host = new SceneHost();
            host.Load(File.ReadAllText(args[0]));
            host.Tick(frames);
            host.DestroyAll();
            return 0;
        }
    }
}

// The start: does the engine host's part and no more (Unity is not here). It registers the scenes,
// which are built in code because scene and prefab files are engine data, loads the first one, then
// runs frames and reads one command a line from stdin.
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        Scenes.Register();
        Host.LoadScene(args.Length > 0 ? args[0] : "Loading");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Commands.Run(line))
            {
                break;
            }
        }
        return 0;
    }
}

// The start: dotnet run --project example [-- --data DIR], then the player's commands on standard input.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        int at = Array.IndexOf(args, "--data");
        Player.Start(at >= 0 && at + 1 < args.Length ? args[at + 1] : Application.persistentDataPath);
        string line;
        while (!Player.Ended && (line = Console.ReadLine()) != null)
        {
            string output = Player.Run(line);
            if (output != string.Empty)
            {
                Console.WriteLine(output);
            }
        }
        Player.End();
    }
}

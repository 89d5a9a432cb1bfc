using System;
using UnityEngine;

/// <summary>
/// The start: does Unity's part. Loads the scene of the index given (0, the menu, when none),
/// then reads lines: a KeyCode name presses that key for one frame, a number runs that many
/// frames. After each line it prints what a player would see and hear.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Engine.buildScene = Scenes.Build;
        Engine.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
        Console.Write(Engine.Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Play(line);
            Console.Write(Engine.Screen());
        }
    }

    /// <summary>Runs one typed line: key names and frame counts, split by spaces.</summary>
    public static void Play(string line)
    {
        foreach (var word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            if (int.TryParse(word, out int frames))
                for (int i = 0; i < frames; i++)
                    Engine.Frame();
            else if (Enum.TryParse(word, true, out KeyCode key))
                Engine.Frame(key);
            else
                Console.WriteLine($"not a key or a number: {word}");
        }
    }
}

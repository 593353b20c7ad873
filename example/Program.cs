using System;

/// <summary>
/// Starts the game at the "Start" scene and plays the commands read from standard input
/// (shared/EXAMPLE.md). Options: --iphone, --seed N, --prefs FILE.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        var host = new Host(Console.WriteLine);
        host.Boot(args);
        string line;
        while ((line = Console.ReadLine()) != null && host.Run(line)) { }
    }
}

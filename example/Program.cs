// Starts the level as the level-selection scene would (`dotnet run --project example -- CAR LEVEL`), then plays it
// with typed commands, one a line; see README.md.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        PlayerPrefs.SetFloat("VolumeLevel", 1);
        Host.Start(args.Length > 0 ? int.Parse(args[0]) : 1, args.Length > 1 ? int.Parse(args[1]) : 1);
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine("> " + line);
            try { Console.WriteLine(Host.Do(line.Trim())); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine("cannot read that command; skipped");
            }
        }
    }
}

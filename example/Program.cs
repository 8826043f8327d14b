using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Plays Unity's part: loads the saved PlayerPrefs, registers the scenes, opens MainMenu and reads
/// commands, one a line, until quit or the end of input; then saves PlayerPrefs.
/// </summary>
public static class Program
{
    public static void Main()
    {
        PlayerPrefs.Load(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
            "car-parking-carrier", "PlayerPrefs.txt"));
        Scenes.Register();
        Console.WriteLine(Commands.Help);
        Commands.Execute("load MainMenu");
        string line;
        while ((line = Console.ReadLine()) != null && Commands.Execute(line))
        {
        }
        PlayerPrefs.Save();
    }
}

using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game in the working directory (the save file UserDataInfo lands there) and turns
/// each line of standard input into what a player does; the end of input quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Session.Start(Directory.GetCurrentDirectory());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Session.Run(line, Console.Out);
            if (Engine.quit)
                return;
        }
        Application.Quit();
    }
}

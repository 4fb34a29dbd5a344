// The start: does Unity's part for the game's scripts (src/) and reads the player's commands from
// standard input, one a line (README.md lists them).
using System;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            Game.Boot("playerprefs.txt", Console.WriteLine);
            var commands = new Commands(Console.WriteLine);
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
                commands.Execute(line);
            // Unity saves the preferences when the player quits
            PlayerPrefs.Save();
        }
    }
}

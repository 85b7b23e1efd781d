//The start: builds the game's scene, then takes the player's actions from standard input, one a line.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        //To keep Data.dat in the folder given, else beside the program
        if (args.Length > 0)
        {
            Directory.CreateDirectory(args[0]);
            Application.persistentDataPath = args[0];
        }
        Game game = new Game();
        game.Load();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.Write(game.Run(line));
        }
    }
}

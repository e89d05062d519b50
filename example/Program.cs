using System;
using UnityEngine;

// Starts the game at scene 0 and reads the player's actions from standard input, one a line,
// until the input ends or the game quits.
Player.Start();
Console.WriteLine(Player.Report());
string line;
while (!Host.HasQuit && (line = Console.ReadLine()) != null)
{
    if (line.Trim().Length > 0)
    {
        Console.WriteLine(Player.Run(line));
    }
}

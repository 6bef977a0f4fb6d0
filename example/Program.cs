// The start: the example does the engine's part. It starts the score server stand-in on this
// machine, loads the game's scene on a screen of WIDTH HEIGHT (800 480 when none are given) and
// plays the commands typed at it: tap NAME, drag NAME DY, quit.
using System;
using UnityEngine;

int width = args.Length == 2 ? int.Parse(args[0]) : 800, height = args.Length == 2 ? int.Parse(args[1]) : 480;
using (ScoreServer scores = new ScoreServer())
{
    Table table = new Table(scores.url, width, height);
    Console.WriteLine(table.State());
    string line;
    while (!Host.quitting && (line = Console.ReadLine()) != null && line.Trim() != "quit")
    {
        table.Run(line.Trim());
        Console.WriteLine(table.State());
    }
    Host.Quit();
}

// The start: plays the engine's part for the game. dotnet run --project host -- [Menu|AR|Game|Demo|Title] [aim]
using System;
using System.Linq;
using UnityEngine;

Engine.print = Console.WriteLine;
Player.Load(args.FirstOrDefault(a => a != "aim") ?? "Menu", args.Contains("aim"));
Console.WriteLine("commands: " + Player.Commands);
string line;
while (!Application.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    var answer = Player.Do(line);
    if (answer != null) Console.WriteLine(answer);
}

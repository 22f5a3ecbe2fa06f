// The start: dotnet run --project example -- <character name>
// Builds the scene, runs one frame, then reads one action a line from standard input until its end.
using System;

if (args.Length == 0)
{
    Console.WriteLine("usage: dotnet run --project example -- <character name>");
    return 1;
}
var scene = new Scene(string.Join(" ", args));
string line;
while ((line = Console.ReadLine()) != null) scene.Do(line);
return 0;

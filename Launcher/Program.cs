// The example host: does what Unity's player would (loads scene Start, runs the frame loop) and reads typed commands.
using System;
using System.IO;
using UnityEngine;

var resources = Path.Combine(AppContext.BaseDirectory, "002_UnityEngine", "Resources");
var save = args.Length > 0 ? args[0] : Path.Combine(Environment.CurrentDirectory, "save");
Host.Boot(resources, save);
Console.WriteLine(string.Join("\n", Host.DrainLog()));
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    Console.WriteLine("> " + line);
    Console.WriteLine(Host.Run(line));
}

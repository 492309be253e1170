// The start: reads commands, one a line, until the input ends or the game quits.
using System;
using UnityEngine;

var host = new Host(Environment.TickCount);
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null) host.Run(line);

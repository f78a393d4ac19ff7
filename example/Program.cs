// The start: plays a level from commands on standard input, one a line (see README.md).
using System;
using UnityEngine;

Host host = new Host(args.Length > 0 ? args[0] : "Level1test");
for (string line; !Engine.QuitCalled && (line = Console.ReadLine()) != null;)
    host.Run(line);

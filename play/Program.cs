// Starts the game as the phone does, in UIScene, and runs the commands of the file named as the
// argument, or of standard input, one a line (see Host).
using System;
using System.IO;
using UnityStub;

Host.Start();
TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
for (string line; !Engine.quit && (line = input.ReadLine()) != null;) Host.Run(line);

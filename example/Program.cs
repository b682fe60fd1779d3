using System;

// Starts at LogoScene, or at the scene named on the command line, and reads commands from standard input.
var game = new Game(Console.Out);
game.Start(args.Length > 0 ? args[0] : "LogoScene");
game.Run(Console.In);

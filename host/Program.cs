// Host: the game's program: boots the first scene and runs typed commands from standard input, one a line.
using System;

var game = new Host.HostGame();
game.Boot();
string line;
while (!game.Quit && (line = Console.ReadLine()) != null) {
	var said = game.Run(line);
	if (said.Length > 0) Console.WriteLine(said);
}

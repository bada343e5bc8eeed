using System;

// Reads one command a line from standard input and prints the shown screen after each.
Game game = new Game();
Console.WriteLine(game.Show());
string line;
while (!game.quit && (line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    Console.WriteLine(game.Run(line));
}

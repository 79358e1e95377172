// Starts the game on the vehicle screen and reads one command a line: NAME (a button),
// touch NAME, wait SECONDS or reset. After each it runs a frame and prints the screen.
using System;

Screen screen = Screen.Open("Vehicles").Frame();
Console.WriteLine(screen);
for (string line; (line = Console.ReadLine()) != null;)
{
    string report = screen.Run(line.Trim());
    if (report != null)
        Console.WriteLine(report);
    screen = screen.Frame();
    Console.WriteLine(screen);
}

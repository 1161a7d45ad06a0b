// The start: plays the Unity engine's part for the scripts in src/. Reads host commands from standard input, one a
// line (see README.md), and writes what the scripts log and what the screen shows to standard output.
using System;
using System.Globalization;

CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Session session = new Session();
string line;
while ((line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    session.Run(line);
}

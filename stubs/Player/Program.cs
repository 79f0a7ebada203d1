// Stand-in for the Unity player (not the engine itself): the console start. It reads one typed
// command a line (see Device) and prints what the program printed.
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        var device = new Device();
        Console.Write(device.Start(args));
        string line;
        while (!device.Quit && (line = Console.ReadLine()) != null)
            Console.Write(device.Execute(line));
    }
}

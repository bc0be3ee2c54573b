// Starts the example host: prints the screen at start and after each command read from standard input.
using System;

public static class Program
{
    public static void Main()
    {
        Scene scene = new Scene();
        Console.WriteLine(scene.Screen() + "\n");
        string line;
        // ReadLine gives null at end of input, which ends the loop.
        while ((line = Console.ReadLine()) != null)
        {
            scene.Run(line.Trim());
            Console.WriteLine(scene.Screen() + "\n");
        }
    }
}

/*
 * Takes one seconds argument, and otherwise prints usage and returns 2. It passes each non-blank
 * line of standard input to Host.Read, reporting rejected lines by 1-based number, then runs the
 * game once up to that second.
 */
using System;
using System.Globalization;

public static class Program
{
    // Runs the game for the given simulated seconds on the input read from standard input.
    public static int Main(string[] args)
    {
        if (args.Length != 1 || !float.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            Console.Error.WriteLine("usage: dotnet run --project example -- SECONDS < input");
            return 2;
        }
        Host host = new Host(Console.Out);
        string line;
        int number = 0;
        while ((line = Console.ReadLine()) != null)
        {
            number++;
            if (line.Trim().Length > 0 && !host.Read(line))
            {
                Console.WriteLine("line " + number + " skipped: " + line);
            }
        }
        host.Run(seconds);
        return 0;
    }
}

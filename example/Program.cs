using System;
using System.Globalization;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Starts the game at a scene (default 0) and plays the commands typed on standard input until the game quits.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Host.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
            string line;
            while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                Host.Execute(line);
            }
        }
    }
}

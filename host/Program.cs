using System;
using System.IO;

namespace Host
{
    /// <summary>
    /// Starts the game: reads the settings, boots scene 0, then runs typed commands from standard input
    /// (or from the file named as the last argument) until quit or the end of the input.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            HostSettings settings;
            string commandFile;
            try
            {
                settings = HostSettings.Parse(args, out commandFile);
            }
            catch (ArgumentException e)
            {
                Console.Error.WriteLine(e.Message);
                Console.Error.WriteLine(HostSettings.Usage);
                return 2;
            }
            TextReader input = commandFile != null ? new StreamReader(commandFile) : Console.In;
            HostGame.Boot(settings);
            string line;
            while (!HostGame.HasQuit && (line = input.ReadLine()) != null)
            {
                Console.Write(HostGame.Run(line));
            }
            if (!HostGame.HasQuit)
            {
                Console.Write(HostGame.Run("quit"));
            }
            return 0;
        }
    }
}

using System;
using System.IO;
using MiviTra;

namespace Example
{
    /// <summary>
    /// Starts the game on the stand-in: dotnet run --project example [-- --data DIR] [--start STATUS],
    /// then reads one command a line from standard input until it ends.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MiviTra");
            var start = GameManager.GameStatus.Signature;
            for (var i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--data") data = args[i + 1];
                else if (args[i] == "--start") start = Enum.Parse<GameManager.GameStatus>(args[i + 1], true);
            }

            Host.Boot(data, start);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Host.Execute(line);
            }
        }
    }
}

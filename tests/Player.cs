using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using Example;
using MiviTra;
using Xunit.Sdk;

/// <summary>
/// Plays the game from its start through the host, as a player would: boot on a save folder, then input lines.
/// </summary>
public class Player
{
    public string DataPath { get; }

    public Player(string dataPath = null)
    {
        DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "MiviTraTests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataPath);
    }

    /// <summary>Boots on this player's save folder and returns what the host printed.</summary>
    public string Boot(GameManager.GameStatus start = GameManager.GameStatus.Signature) => Capture(() => Host.Boot(DataPath, start));

    /// <summary>Runs input lines and returns what the host printed.</summary>
    public string Do(params string[] lines) => Capture(() =>
    {
        foreach (var line in lines) Host.Execute(line);
    });

    /// <summary>From a new boot to the select screen's first page.</summary>
    public string ToSelect() => Boot() + Do("frames 200", "click Title/Start", "frames 60", "click OpeningDemo/Skip", "frames 120");

    public string Screen => string.Join("\n", Host.Show());

    public static GameManager.GameStatus Status => GameManager.Instance.CurrentStatus;

    public static MiviTraUser User => ResultManager.Instance.MiviTraUser;

    private static string Capture(Action action)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(new ExceptionWatch(output));
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>Every test's output goes through the watch, whether it plays through a Player or the host.</summary>
    [ModuleInitializer]
    internal static void WatchConsole() => Console.SetOut(new ExceptionWatch(Console.Out));

    /// <summary>
    /// The stand-in logs a script's exception and goes on, as Unity does; the watch fails the test at once,
    /// so no test passes over one.
    /// </summary>
    private sealed class ExceptionWatch : TextWriter
    {
        private readonly TextWriter _inner;

        public ExceptionWatch(TextWriter inner) => _inner = inner;

        public override Encoding Encoding => _inner.Encoding;

        public override void Write(char value) => _inner.Write(value);

        public override void WriteLine(string value)
        {
            _inner.WriteLine(value);
            if (value != null && value.StartsWith("Exception: ")) throw new XunitException(value);
        }
    }
}

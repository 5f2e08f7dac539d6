using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A player process (stubs/Player) with its own PERSISTENT_DATA_PATH, driven by its commands.</summary>
sealed class PlayerSession : IDisposable
{
    public readonly string DataPath;
    readonly Process process;
    int marks;

    public PlayerSession(string dataPath = null)
    {
        DataPath = dataPath ?? Directory.CreateTempSubdirectory("game-").FullName;
        ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            StandardOutputEncoding = Encoding.UTF8,
        };
        start.Environment["PERSISTENT_DATA_PATH"] = DataPath;
        process = Process.Start(start);
    }

    /// <summary>Runs the commands and returns what the player printed for them (up to its end, if it quits).</summary>
    public string Run(params string[] commands)
    {
        string mark = "#" + ++marks;
        foreach (string command in commands.Append("show " + mark)) process.StandardInput.WriteLine(command);
        process.StandardInput.Flush();
        StringBuilder output = new StringBuilder();
        string line;
        while ((line = process.StandardOutput.ReadLine()) != null && line != "no object at " + mark) output.AppendLine(line);
        return output.ToString();
    }

    /// <summary>From the menu: a name, the start, and the countdown up to play.</summary>
    public string StartRun(string name = "Ann") =>
        Run("wait 1.1", "click StartUI/startButton", "type InputMessageUI/inputField " + name, "click InputMessageUI/startButton", "wait 4");

    /// <summary>The end of input quits the player; returns what it printed till then.</summary>
    public string End()
    {
        process.StandardInput.Close();
        string rest = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return rest;
    }

    /// <summary>Whether the player has ended by itself.</summary>
    public bool Exited() => process.WaitForExit(5000);

    public void Dispose()
    {
        if (!process.HasExited)
        {
            try { End(); } catch (IOException) { }
        }
        process.Dispose();
    }

    /// <summary>The numbers after a pattern, such as the motor speeds of "WheelJoint2D\(motor ".</summary>
    public static float[] Numbers(string output, string before) =>
        Regex.Matches(output, before + @"(-?[\d.]+)").Select(m => float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)).ToArray();

    public static float Motor(string output) => Numbers(output, @"WheelJoint2D\(motor ")[0];
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Runs the host as a player would: a new process on a data folder, fed commands on standard
/// input; returns what it printed.
/// </summary>
public sealed class HostRun : IDisposable
{
    public readonly string DataFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    /// <summary>
    /// A host on a new data folder that holds saved data: the raw "key":value pairs of the
    /// stand-in PlayerPrefs file's ints and strings.
    /// </summary>
    public static HostRun WithPrefs(string ints, string strings = "")
    {
        HostRun host = new HostRun();
        Directory.CreateDirectory(host.DataFolder);
        File.WriteAllText(Path.Combine(host.DataFolder, "playerprefs.json"),
            "{\"Ints\":{" + ints + "},\"Floats\":{},\"Strings\":{" + strings + "}}");
        return host;
    }

    /// <summary>
    /// A host on a new data folder whose player is past both tutorials, with further ints (each
    /// after a comma) and strings saved.
    /// </summary>
    public static HostRun PastTutorials(string ints = "", string strings = "") => WithPrefs("\"gameplayTut\":1,\"menuTut\":1" + ints, strings);

    /// <summary>
    /// The saved data as the game left it.
    /// </summary>
    public string Prefs() => File.ReadAllText(Path.Combine(DataFolder, "playerprefs.json"));

    public string Run(string commands)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
        };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
        start.ArgumentList.Add("--data");
        start.ArgumentList.Add(DataFolder);
        start.ArgumentList.Add("--seed");
        start.ArgumentList.Add("1");
        using Process process = Process.Start(start);
        Queue<string> errors = new Queue<string>();
        process.ErrorDataReceived += (sender, e) =>
        {
            lock (errors)
            {
                errors.Enqueue(e.Data);
                if (errors.Count > 30) errors.Dequeue();
            }
        };
        process.BeginErrorReadLine();
        process.StandardInput.Write(commands.Replace("\r", "") + "\nquit\n");
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        if (process.ExitCode != 0) throw new Exception("host failed (" + process.ExitCode + "):\n" + output + "\n" + string.Join("\n", errors));
        return output;
    }

    /// <summary>
    /// The part of the output after the last "show" header before the given one (1-based).
    /// </summary>
    public static string Show(string output, int number)
    {
        string[] parts = output.Split("== scene ");
        return parts[number];
    }

    public void Dispose()
    {
        if (Directory.Exists(DataFolder)) Directory.Delete(DataFolder, true);
    }
}

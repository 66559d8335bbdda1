using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the start as the README does: one stand-in server in this process, and game processes
/// (example's program) that take commands on standard input.
/// </summary>
public static class Harness
{
    private static Server.ServerHost server;

    public static string ServerAddress
    {
        get
        {
            if (server == null)
            {
                server = Server.GameServer.Start(0);
            }
            return "localhost:" + server.Port;
        }
    }

    /// <summary>
    /// A fresh temporary file path, for preferences or storage.
    /// </summary>
    public static string TempFile(string name)
    {
        string dir = Path.Combine(Path.GetTempPath(), "teenpatti-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return Path.Combine(dir, name);
    }

    public static Game Start(string scene, string prefs, params string[] env)
    {
        return new Game(scene, prefs, env);
    }
}

/// <summary>
/// One game process of the start: commands go in, its output is kept for the asserts.
/// </summary>
public class Game : IDisposable
{
    private readonly Process process;
    private readonly StringBuilder output = new StringBuilder();
    private int mark;

    public Game(string scene, string prefs, string[] env)
    {
        ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Example.dll") + "\" " + scene);
        info.RedirectStandardInput = true;
        info.RedirectStandardOutput = true;
        info.RedirectStandardError = true;
        info.UseShellExecute = false;
        info.Environment["TEENPATTI_SERVER"] = Harness.ServerAddress;
        info.Environment["TEENPATTI_PREFS"] = prefs;
        info.Environment["TEENPATTI_TIMESCALE"] = "4";
        for (int i = 0; i + 1 < env.Length; i += 2)
        {
            info.Environment[env[i]] = env[i + 1];
        }
        process = Process.Start(info);
        process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
        process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine("STDERR " + e.Data); };
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
    }

    public string Output
    {
        get { lock (output) return output.ToString(); }
    }

    /// <summary>
    /// Sends the commands, one a line.
    /// </summary>
    public Game Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            process.StandardInput.WriteLine(command);
        }
        process.StandardInput.Flush();
        return this;
    }

    /// <summary>
    /// Waits until the output since the last wait holds the text; fails with the output when it
    /// doesn't come within the time. Returns the output from the mark to the match.
    /// </summary>
    public string WaitFor(string text, int seconds = 30)
    {
        DateTime end = DateTime.Now.AddSeconds(seconds);
        while (DateTime.Now < end)
        {
            string all = Output;
            int at = all.IndexOf(text, mark, StringComparison.Ordinal);
            if (at >= 0)
            {
                string seen = all.Substring(mark, at + text.Length - mark);
                mark = at + text.Length;
                return seen;
            }
            Thread.Sleep(50);
        }
        Assert.Fail("'" + text + "' did not show. Output:\n" + Output);
        return null;
    }

    /// <summary>
    /// The `screen` listing, taken now.
    /// </summary>
    public string Screen()
    {
        string tag = "# screen " + Guid.NewGuid().ToString("N");
        Do("screen", "click " + tag);
        WaitFor("> screen");
        return WaitFor("> click " + tag);
    }

    /// <summary>
    /// Takes `screen` listings until one holds the text; fails with the last one when it doesn't
    /// come within the time. Returns that listing.
    /// </summary>
    public string ScreenUntil(string text, int seconds = 30)
    {
        DateTime end = DateTime.Now.AddSeconds(seconds);
        string screen = Screen();
        while (!screen.Contains(text) && DateTime.Now < end)
        {
            Thread.Sleep(200);
            screen = Screen();
        }
        Assert.True(screen.Contains(text), "'" + text + "' did not show. Screen:\n" + screen);
        return screen;
    }

    public void Dispose()
    {
        try
        {
            Do("quit");
            if (!process.WaitForExit(10000))
            {
                process.Kill();
            }
        }
        catch (Exception)
        {
        }
    }
}

using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Runs the host as a player would: its commands on standard input, in a working folder of its own, so
// that PlayerPrefs start empty unless the folder is given again (a restart).
static class Game
{
    public const string ToSelect = "press ButtonPlay\ntap 1 1\ntap 1 1\n";
    // The five items of a level, at their screen positions under the 4:3 camera, and time for their flights.
    public const string FindAll = "tap 160 576\ntap 400 432\ntap 640 576\ntap 880 432\ntap 1120 576\nwait 2\n";

    public static string Run(string commands, string folder = null, string lang = "C.UTF-8", string adServer = null)
    {
        folder ??= Directory.CreateTempSubdirectory().FullName;
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "host.dll")) {
            WorkingDirectory = folder, RedirectStandardInput = true, RedirectStandardOutput = true };
        start.Environment["LANG"] = lang;
        start.Environment.Remove("LC_ALL");
        if (adServer != null) start.Environment["AD_SERVER"] = adServer;
        using Process host = Process.Start(start);
        host.StandardInput.Write(commands);
        host.StandardInput.Close();
        string output = host.StandardOutput.ReadToEnd();
        Assert.True(host.WaitForExit(60000));
        Assert.DoesNotContain("error:", output);
        return output;
    }

    public static int Count(string output, string text) => Regex.Matches(output, Regex.Escape(text)).Count;

    // Asserts that the texts stand in the output in this order.
    public static void InOrder(string output, params string[] texts)
    {
        int at = 0;
        foreach (string text in texts) {
            int found = output.IndexOf(text, at, StringComparison.Ordinal);
            Assert.True(found >= 0, "not found in order: " + text + "\n" + output);
            at = found + text.Length;
        }
    }
}

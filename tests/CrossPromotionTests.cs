/*
 * Drives the host through the More Games panel against a test ad server and checks the listings,
 * the click report and the store link. It also checks the error text shown when nothing answers at
 * the server's address. Each test hands a URL to Run and reads back the host's printed output.
 */
using System;
using System.Net;
using System.Net.Sockets;
using Xunit;
using static Game;

public class CrossPromotionTests
{
    readonly AdServer server = new AdServer();
    /// <summary>
    /// Path prefix of the panel's objects as the host prints them.
    /// </summary>
    const string Panel = "Canvas/CrossPromotionPrefab(Clone)/";

    [Fact]
    public void MoreGamesFillsThePanelFromTheServer()
    {
        string output = Run("press ButtonMoreGames\nshow\nwait 0.1\nshow\n", adServer: server.Url);
        InOrder(output, Panel + "Loading at 640,360 text=\"Loading...\"", Panel + "CrossThumb1/Title at 640,360 text=\"\"",
            Panel + "Loading at 640,360 text=\"\"",
            Panel + "CrossThumb1/Title at 640,360 text=\"Lighthouse Keeper\"", "CrossThumb1/Screenshot at 640,360 sprite=160x120 alpha=1",
            "CrossThumb1/Description at 640,360 text=\"Keep the light burning through the longest night\"", "CrossThumb1/Download at 640,360 sprite=GooglePlay",
            "CrossThumb2/Title at 640,360 text=\"Puzzle Garden\"", "CrossThumb2/Screenshot at 640,360 sprite=120x160", "CrossThumb2/Download",
            "CrossThumb3/Title at 640,360 text=\"Night Train\"", "CrossThumb3/Screenshot at 640,360 sprite=100x100", "CrossThumb3/Download");
        // Download buttons appear in only one of the two listings, so they are not printed before
        // the panel fills.
        Assert.Equal(3, Count(output, "/Download at"));
    }

    [Fact]
    public void DownloadReportsTheClickAndOpensTheStore()
    {
        string output = Run("press ButtonMoreGames\npress CrossThumb3/Download\nwait 0.1\npress CrossThumb3/Download\nwait 0.1\n", adServer: server.Url);
        // The first Download press comes before the panel has filled and finds no button. Only the
        // second press, 0.1 s later, is expected to report a click, so exactly one click is
        // recorded.
        Assert.Equal(new[] { ("com.jaltelin.mhr", Environment.MachineName) }, server.Clicks);
        InOrder(output, "no button CrossThumb3/Download", "open URL: market://details?id=org.example.train&ref=crosspromo");
    }

    [Fact]
    public void CloseRemovesThePanel()
    {
        string output = Run("press ButtonMoreGames\nwait 0.1\npress Close\nshow\npress ButtonPlay\n", adServer: server.Url);
        InOrder(output, "ButtonExit", "scene: Movie1Scene");
        Assert.DoesNotContain("CrossPromotionPrefab", output);
    }

    [Fact]
    public void WithNoServerThePanelSaysSo()
    {
        // Port 0 lets the system pick a free port, and stopping the listener leaves nothing to
        // answer there, so the panel's request fails.
        var closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        int port = ((IPEndPoint)closed.LocalEndpoint).Port;
        closed.Stop();
        string output = Run("press ButtonMoreGames\nwait 0.1\nshow\npress Close\npress ButtonRateGame\n", adServer: "http://127.0.0.1:" + port + "/");
        // After the failure, Close still removes the panel and RateGame opens the store without
        // the ref parameter.
        InOrder(output, Panel + "Loading at 640,360 text=\"Internet connection error...\"", "open URL: market://details?id=com.jaltelin.mhr");
    }
}

// A plain stand-in for the cross-promotion ad service, not the real one: an HTTP server on 127.0.0.1 at a free
// port. request.php answers the three promoted games of ads/games.tsv (title, description, store address,
// screenshot) as XML, /ads/ serves their screenshots, and clicks.php records each click.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

public class AdServer
{
    static readonly string folder = Path.Combine(AppContext.BaseDirectory, "ads");
    readonly HttpListener listener = new HttpListener();
    public string Url { get; }
    public List<(string p, string u)> Clicks { get; } = new List<(string, string)>();

    public AdServer()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        listener.Prefixes.Add(Url);
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    void Serve()
    {
        while (true) {
            HttpListenerContext context = listener.GetContext();
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath;
            string file = Path.Combine(folder, Path.GetFileName(path));
            byte[] body = new byte[0];
            if (path == "/request.php") body = Encoding.UTF8.GetBytes(Advertisements());
            else if (path == "/clicks.php") {
                lock (Clicks) Clicks.Add((request.QueryString["p"], request.QueryString["u"]));
                Console.WriteLine("ad server: click p=" + request.QueryString["p"] + " u=" + request.QueryString["u"]);
            }
            else if (path.StartsWith("/ads/") && path.EndsWith(".png") && File.Exists(file)) body = File.ReadAllBytes(file);
            else context.Response.StatusCode = 404;
            context.Response.OutputStream.Write(body);
            context.Response.Close();
        }
    }

    // xml/data/advertisement with id 1 to 3; click and image are escaped, as the game unescapes them.
    string Advertisements() => new XElement("xml", new XElement("data",
        File.ReadAllLines(Path.Combine(folder, "games.tsv")).Select(l => l.Split('\t')).Select((game, i) =>
            new XElement("advertisement", new XAttribute("id", i + 1),
                new XElement("title", game[0]),
                new XElement("description", game[1]),
                new XElement("click", Uri.EscapeDataString(game[2])),
                new XElement("image", Uri.EscapeDataString(Url + "ads/" + game[3])))))).ToString();
}

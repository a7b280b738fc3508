// What answers on this machine for the addresses the game names: the cross-promotion images
// (a blank image for any path) and the connectivity check. No run leaves this machine.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public static class LocalServer
{
    static readonly byte[] BlankPng = Convert.FromBase64String(
        "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8DwHwAFBQIAX8jx0gAAAABJRU5ErkJggg==");

    /// <summary>Starts the server unless the settings already name one, and points the settings at it.</summary>
    public static void StartUnlessSet()
    {
        if (Environment.GetEnvironmentVariable("GAME_CROSSPROMOTION_SERVER") != null
            && Environment.GetEnvironmentVariable("GAME_CONNECTIVITY_URL") != null) return;
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        string url = "http://127.0.0.1:" + port + "/";
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(url);
        listener.Start();
        Thread serve = new Thread(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                context.Response.ContentType = "image/png";
                context.Response.OutputStream.Write(BlankPng, 0, BlankPng.Length);
                context.Response.Close();
            }
        });
        serve.IsBackground = true;
        serve.Start();
        if (Environment.GetEnvironmentVariable("GAME_CROSSPROMOTION_SERVER") == null)
            Environment.SetEnvironmentVariable("GAME_CROSSPROMOTION_SERVER", url.TrimEnd('/'));
        if (Environment.GetEnvironmentVariable("GAME_CONNECTIVITY_URL") == null)
            Environment.SetEnvironmentVariable("GAME_CONNECTIVITY_URL", url);
    }
}

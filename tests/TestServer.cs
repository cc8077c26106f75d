// Test helper: the game's server stand-in on a free 127.0.0.1 port with a fresh data folder. The game's
// host names reach it through HttpClient.DefaultProxy; Dispose stops it and leaves the proxy on a closed
// port, so no test reaches the network.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using GameServerStandIn;
using Microsoft.AspNetCore.Builder;

public sealed class TestServer : IDisposable
{
    public readonly string Data = Path.Combine(Path.GetTempPath(), "game-server-tests", Guid.NewGuid().ToString("N"));
    readonly WebApplication app;

    public TestServer(int version = 16)
    {
        int port = FreePort();
        app = GameServer.Start(port, Data, version);
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
    }

    static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    /// <summary>Points the game's hosts at a closed port: every request fails as with no server.</summary>
    public static void Unreachable() => HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + FreePort());

    public void Dispose()
    {
        app.StopAsync().GetAwaiter().GetResult();
        ((IDisposable)app).Dispose();
        Unreachable();
        try { Directory.Delete(Data, true); } catch (IOException) { }
    }
}

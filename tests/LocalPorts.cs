using System.Net;
using System.Net.Sockets;

// Linked into each test project that starts a local stand-in server (LocalServer, netDumbster).
internal static class LocalPorts
{
    /// <summary>A loopback port that nothing listens on now.</summary>
    internal static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}

// Stand-in for the outside web servers the suite calls (the update server's get_Verso.php, get_Revit_add_on.php,
// the library's FamilyList.php, and the connection check's /generate_204): a small HttpListener on 127.0.0.1
// that answers 204 on /generate_204 and serves files from one folder (the URL path, or else its last segment).
// Start: mono LocalServer.exe <folder> <port>; from tests: new LocalServer.FileServer(folder, port).Start().
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace LocalServer
{
    public class FileServer : IDisposable
    {
        private readonly string _folder;
        private readonly HttpListener _listener = new HttpListener();

        public string BaseUrl { get; }

        public FileServer(string folder, int port)
        {
            _folder = Path.GetFullPath(folder);
            BaseUrl = "http://127.0.0.1:" + port + "/";
            _listener.Prefixes.Add(BaseUrl);
        }

        public FileServer Start()
        {
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
            return this;
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                try { Answer(context); }
                catch (Exception) { }
                finally { context.Response.Close(); }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).Trim('/');
            if (path.EndsWith("generate_204")) { context.Response.StatusCode = 204; return; }
            string file = Path.GetFullPath(Path.Combine(_folder, path));
            if (!file.StartsWith(_folder) || !File.Exists(file))
                file = Path.Combine(_folder, Path.GetFileName(path));
            if (path.Length == 0 || !File.Exists(file)) { context.Response.StatusCode = 404; return; }
            byte[] data = File.ReadAllBytes(file);
            context.Response.ContentType = "application/octet-stream";
            context.Response.ContentLength64 = data.Length;
            context.Response.OutputStream.Write(data, 0, data.Length);
        }

        public void Dispose()
        {
            if (_listener.IsListening) _listener.Stop();
            _listener.Close();
        }

        public static void Main(string[] args)
        {
            if (args.Length < 2) { Console.Error.WriteLine("usage: LocalServer <folder> <port>"); Environment.Exit(2); }
            using (var server = new FileServer(args[0], int.Parse(args[1])).Start())
            {
                Console.WriteLine("Serving " + args[0] + " on " + server.BaseUrl);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}

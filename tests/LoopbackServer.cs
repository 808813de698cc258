/*
 * Serves HTTP on a loopback port from FreePort, while a background task takes requests one at a
 * time, queues each one's method, path, content type and body in Requests, then answers. Requests
 * is concurrent because that task fills it while tests read it. Dispose closes the listener, whose
 * failed wait ends the loop.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

/// <summary>
/// A test's HTTP server on loopback: a path with "missing" in it answers 404, any other
/// "body of PATH". It keeps each request it received.
/// </summary>
sealed class LoopbackServer : IDisposable
{
    public record Request(string Method, string Path, string ContentType, string Body);

    readonly HttpListener listener = new HttpListener();
    public readonly ConcurrentQueue<Request> Requests = new ConcurrentQueue<Request>();
    public readonly string Url;

    public LoopbackServer()
    {
        Url = "http://127.0.0.1:" + FreePort() + "/";
        listener.Prefixes.Add(Url);
        listener.Start();
        Task.Run(Serve);
    }

    public static int FreePort()
    {
        // Binding port 0 makes the system choose a free port, which is read and then released for
        // the caller to use.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            string path = context.Request.Url.AbsolutePath;
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            Requests.Enqueue(new Request(context.Request.HttpMethod, path, context.Request.ContentType, body));
            byte[] answer = Encoding.UTF8.GetBytes("body of " + path);
            // A 404 still carries a body, so /missing.png gets "body of /missing.png".
            context.Response.StatusCode = path.Contains("missing") ? 404 : 200;
            context.Response.OutputStream.Write(answer);
            context.Response.Close();
        }
    }

    public void Dispose() => listener.Close();
}

/*
 * Test HTTP server whose constructor picks a free loopback port and starts an HttpListener on it.
 * A background thread then serves one request at a time. For each request it stores the headers
 * and the UTF-8 body, runs the test's reply callback and closes the response. Tests read Headers
 * and Body once their client call has returned.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// An HttpListener on a free loopback port that keeps what the last request sent and answers
/// every request with the reply the test gives.
/// </summary>
sealed class LoopbackServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly Action<HttpListenerResponse> reply;

    public string Url { get; private set; }
    public NameValueCollection Headers { get; private set; }
    public string Body { get; private set; }

    public LoopbackServer(Action<HttpListenerResponse> reply)
    {
        this.reply = reply;
        // The URL ends in '/' because HttpListener prefixes must end with a slash.
        Url = "http://127.0.0.1:" + FreePort() + "/";
        listener.Prefixes.Add(Url);
        listener.Start();
        // IsBackground keeps this serving thread from holding the test process open.
        new Thread(Serve) { IsBackground = true }.Start();
    }

    /// <summary>
    /// Short form: every request gets the text as UTF-8 bytes with the given content type.
    /// </summary>
    public LoopbackServer(string contentType, string text) : this(r => Send(r, contentType, Encoding.UTF8.GetBytes(text))) { }

    public static int FreePort()
    {
        // Port 0 lets the operating system choose an unused port; stopping the probe frees it for
        // the caller.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    public static void Send(HttpListenerResponse response, string contentType, byte[] body)
    {
        response.ContentType = contentType;
        // HttpListener needs ContentLength64 set before the first write to OutputStream.
        response.ContentLength64 = body.Length;
        response.OutputStream.Write(body, 0, body.Length);
    }

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            // Dispose closing the listener makes GetContext throw, which ends this loop and the
            // thread.
            try { context = listener.GetContext(); }
            catch (Exception) { return; }
            // Headers and Body are overwritten on each request, so they describe only the latest
            // one.
            Headers = context.Request.Headers;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                Body = reader.ReadToEnd();
            }
            reply(context.Response);
            // Closing the response completes it, so the client's call can return.
            context.Response.Close();
        }
    }

    public void Dispose()
    {
        // Stops the listener, which also ends the serving thread.
        listener.Close();
    }
}

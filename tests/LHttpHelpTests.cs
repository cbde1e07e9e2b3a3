/*
 * Runs LHttpHelp against a LoopbackServer on 127.0.0.1. It checks how replies are decoded: gzip,
 * and a charset from the Content-Type header or from a meta tag in the page. It also checks the
 * headers and cookies sent, how each POST variant writes its body and Content-Type, and what comes
 * back when nothing listens. Each test starts its own server and reads the recorded headers and
 * body after the client call returns.
 */
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Comm;
using Xunit;

public class LHttpHelpTests
{
    const string Chinese = "视频库";

    /// <summary>
    /// The GZipStream must be disposed before ToArray so the gzip footer is written. ToArray still
    /// works after that dispose closes the MemoryStream.
    /// </summary>
    static byte[] Gzip(byte[] data)
    {
        var output = new MemoryStream();
        using (var gzip = new GZipStream(output, CompressionMode.Compress))
        {
            gzip.Write(data, 0, data.Length);
        }
        return output.ToArray();
    }

    [Fact]
    public void Get_DecodesGzipBodyWithHeaderCharset()
    {
        using (var server = new LoopbackServer(r =>
        {
            // A gzip Content-Encoding with a compressed body means Get must decompress before
            // decoding with the header's utf-8 charset.
            r.AddHeader("Content-Encoding", "gzip");
            LoopbackServer.Send(r, "text/plain; charset=utf-8", Gzip(Encoding.UTF8.GetBytes(Chinese)));
        }))
        {
            Assert.Equal(Chinese, new LHttpHelp().Get(server.Url));
        }
    }

    [Fact]
    public void Get_DecodesWithCharsetNamedOnlyInsidePage()
    {
        // The header names no charset, so the meta tag is the only hint. The body is GBK bytes,
        // and it matches only if read as GBK.
        string page = "<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=gbk\"></head><body>" + Chinese + "</body></html>";
        using (var server = new LoopbackServer(r => LoopbackServer.Send(r, "text/html", Encoding.GetEncoding("gbk").GetBytes(page))))
        {
            Assert.Equal(page, new LHttpHelp().Get(server.Url));
        }
    }

    [Fact]
    public void Get_SendsRefererHeadersAndCookies()
    {
        using (var server = new LoopbackServer("text/plain", "ok"))
        {
            // Referer, an extra request header and a CookieContainer are set before the call; the
            // server records what actually arrived.
            var http = new LHttpHelp { Referer = "http://ref.example/", CookieCon = new CookieContainer() };
            http.RequestHeaders.Add("X-Token", "t1");
            http.CookieCon.Add(new System.Uri(server.Url), new Cookie("sid", "42"));

            Assert.Equal("ok", http.Get(server.Url));
            Assert.Equal("http://ref.example/", server.Headers["Referer"]);
            Assert.Equal("t1", server.Headers["X-Token"]);
            // The container's cookie for the server URL arrives as a plain sid=42 Cookie header.
            Assert.Equal("sid=42", server.Headers["Cookie"]);
        }
    }

    [Fact]
    public void Get_UnreachableUrlGivesEmptyString()
    {
        // FreePort's probe listener is already stopped, so nothing accepts the connection, and Get
        // is expected to return an empty string.
        Assert.Equal("", new LHttpHelp().Get("http://127.0.0.1:" + LoopbackServer.FreePort() + "/"));
    }

    [Fact]
    public void Post_SendsBodyAndCookieContainer()
    {
        using (var server = new LoopbackServer("text/plain; charset=utf-8", "posted"))
        {
            var cookies = new CookieContainer();
            cookies.Add(new System.Uri(server.Url), new Cookie("sid", "7"));

            Assert.Equal("posted", new LHttpHelp().Post(server.Url, "a=1&b=2", cookies));
            // Post sends the string unchanged as the request body.
            Assert.Equal("a=1&b=2", server.Body);
            Assert.Equal("sid=7", server.Headers["Cookie"]);
        }
    }

    [Fact]
    public void PostUrl_SendsFormBody()
    {
        using (var server = new LoopbackServer("text/plain", "done"))
        {
            // One call more than the two connections a host gets by default, so each call must release its own.
            var calls = Task.Run(() => { for (int i = 0; i < 3; i++) Assert.Equal("done", new LHttpHelp().PostUrl(server.Url, "user=admin")); });
            // Wait gives up after ten seconds, so a call that keeps its connection makes the test
            // fail instead of hang. A failed assertion inside the task surfaces here as an
            // exception.
            Assert.True(calls.Wait(10000));
            // Body holds only the latest request's text; all three calls sent the same form.
            Assert.Equal("user=admin", server.Body);
            Assert.Equal("application/x-www-form-urlencoded", server.Headers["Content-Type"]);
        }
    }

    [Fact]
    public void GetResponseData_SendsJsonAndReadsReply()
    {
        using (var server = new LoopbackServer("application/json", "{\"Code\":1}"))
        {
            // The server reads the body as UTF-8, so a match with the non-ASCII JSON shows
            // GetResponseData sends UTF-8.
            Assert.Equal("{\"Code\":1}", new LHttpHelp().GetResponseData("{\"Name\":\"" + Chinese + "\"}", server.Url));
            Assert.Equal("{\"Name\":\"" + Chinese + "\"}", server.Body);
            Assert.Equal("application/json", server.Headers["Content-Type"]);
        }
    }

    [Fact]
    public void Post_SendsConentType()
    {
        using (var server = new LoopbackServer("text/plain", "ok"))
        {
            // Setting ConentType changes the Content-Type header that Post sends.
            new LHttpHelp { ConentType = "text/xml" }.Post(server.Url, "<a>" + Chinese + "</a>");

            Assert.Equal("text/xml", server.Headers["Content-Type"]);
            Assert.Equal("<a>" + Chinese + "</a>", server.Body);
        }
    }

    [Fact]
    public void Post2_SendsCallersContentTypeAndReadsReply()
    {
        using (var server = new LoopbackServer("application/json", "{\"Code\":1}"))
        {
            // Post2 takes the content type as its third argument.
            Assert.Equal("{\"Code\":1}", new LHttpHelp().Post2(server.Url, "{\"a\":\"" + Chinese + "\"}", "application/json"));
            Assert.Equal("application/json", server.Headers["Content-Type"]);
            Assert.Equal("{\"a\":\"" + Chinese + "\"}", server.Body);
        }
    }

    [Fact]
    public void Post2_UnreachableUrlGivesNull()
    {
        // Where Get gives an empty string for an unreachable host, Post2 gives null.
        Assert.Null(new LHttpHelp().Post2("http://127.0.0.1:" + LoopbackServer.FreePort() + "/", "{}", "application/json"));
    }
}

/*
 * Wraps HttpWebRequest with a reusable request profile: the public properties are set once, and
 * AddRequest copies the set ones onto each request built by Get, Post and Post2, calling the
 * optional SetProxy hook last. Those three methods read the body into memory and unwrap gzip by
 * hand. They decode the body with a charset taken from the Content-Type header or _Encoding, then
 * decode it again if the page text declares another charset. Each call overwrites ResponseUri and
 * ResponseHeaders on the instance, so they describe only the latest request. GetResponseData and
 * PostUrl ignore the profile and let exceptions escape, while the other three return an empty
 * string or null.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using System.IO.Compression;
using System.Text.RegularExpressions;
using System.Text;

namespace Comm
{
    /// <summary>
    /// Http 工具类
    /// </summary>
    public class LHttpHelp
    {
        /// <summary>
        /// AddRequest calls this as SetProxy(request, null), so the handler receives the
        /// HttpWebRequest as sender and can set its proxy after every profile value has been
        /// applied.
        /// </summary>
        public EventHandler SetProxy = null;
        /// <summary>
        /// HttpRequest header
        /// </summary>
        public Dictionary<string, string> RequestHeaders { get; set; }
        /// <summary>
        /// 期望的返回的类型
        /// </summary>
        public string Accept { get; set; }
        /// <summary>
        /// HttpRequest header
        /// </summary>
        public string UserAgent { get; set; }
        /// <summary>
        /// HttpRequest header
        /// </summary>
        public string ContentType { get; set; }
        /// <summary>
        /// HttpResponse body encoding；
        /// </summary>
        public string _Encoding { get; set; }
        /// <summary>
        /// 超时；
        /// </summary>
        public int TimeOut { get; set; }
        /// <summary>
        /// HttpRequest header
        /// </summary>
        public string Referer { get; set; }
        /// <summary>
        /// HttpRequest header
        /// </summary>
        public bool KeepAlive { get; set; }   //HttpRequest 长连接；
        /// <summary>
        /// HttpRequest header
        /// </summary>
        public string ConentType { get; set; }

        /// <summary>
        /// HttpRequest
        /// </summary>
        public CookieContainer CookieCon { get; set; }

        /// <summary>
        /// 没什么用
        /// </summary>
        public DecompressionMethods? depzip { get; set; }  ////解压缩方式，没什么用；

        /// <summary>
        /// HttpResponse header
        /// </summary>
        public WebHeaderCollection ResponseHeaders { get; set; }

        /// <summary>
        /// 解决转发网页后url不变化问题;
        /// </summary>
        public Uri ResponseUri { get; set; }

        /// <summary>
        /// The defaults give non-null Accept, UserAgent, ContentType and _Encoding values, so
        /// AddRequest applies each of them unless the caller sets it to null.
        /// </summary>
        public LHttpHelp()
        {
            Accept = @"text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8";
            UserAgent = @"Mozilla/5.0 (Windows NT 6.2; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/29.0.1547.66 Safari/537.36";
            ContentType = @"application/x-www-form-urlencoded";
            _Encoding = @"utf-8";
            // 60,000 ms. AddRequest skips this value only when it is 0, which leaves the request's
            // own default timeout.
            TimeOut = 1000 * 60;//默认为60s超时；
            RequestHeaders = new Dictionary<string, string>();
            // Only deflate is decompressed automatically, so gzip bodies arrive compressed and
            // Get, Post and Post2 unwrap them with a GZipStream.
            depzip = DecompressionMethods.Deflate;
        }

        /// <summary>
        /// Chains to the parameterless constructor, so the defaults are set before the proxy
        /// handler is stored.
        /// </summary>
        public LHttpHelp(EventHandler _SetProxy)
            : this()
        {
            this.SetProxy = _SetProxy;
        }



        /// <summary>
        /// 添加HttpRequest信息
        /// </summary>
        /// <param name="request"></param>
        public void AddRequest(HttpWebRequest request)
        {
            // Each property is copied only when set, so a null string leaves the request's
            // existing value in place. For example, Get's hard-coded Accept survives only when the
            // Accept property is null.
            if (null != Accept)
            {
                request.Accept = Accept;
            }

            if (null != this.UserAgent)
            {
                request.UserAgent = UserAgent;
            }

            if (null != this.ContentType)
            {
                request.ContentType = ContentType;
            }

            if (0 != TimeOut)
            {
                request.Timeout = TimeOut;
            }

            if (null != this.Referer)
            {
                request.Referer = Referer; //请求标头的值 Referer，它指示指向当前请求 URI 的 URI。
            }

            // A false KeepAlive is never written, so it cannot turn keep-alive off on a request
            // that already has it on, as Get's requests do.
            if (KeepAlive)
            {
                request.KeepAlive = KeepAlive;
            }

            // ConentType is copied after ContentType, so when both are set ConentType is the value
            // sent.
            if (null != ConentType)
            {
                request.ContentType = ConentType;
            }

            if (null != CookieCon)
            {
                request.CookieContainer = CookieCon;
            }

            if (depzip.HasValue)
            {
                request.AutomaticDecompression = depzip.Value;   //解压缩方式，没什么用；
            }

            if (null != RequestHeaders)
            {
                // Headers.Add throws for restricted headers such as Content-Type or User-Agent,
                // which must go through the matching properties above. In Get, Post and Post2 that
                // exception is swallowed by their catch.
                foreach (var kvp in RequestHeaders)
                {
                    request.Headers.Add(kvp.Key, kvp.Value);
                }
            }

            // The proxy hook runs last, so it sees, and can override, every value set above.
            if (null != SetProxy)
            {
                SetProxy(request, null);   //设置代理；
            }

        }


        /// <summary>
        /// 下面这种有加编码的方法
        /// </summary>
        private string GetPageCharset(string html)
        {
            // Matches only an unquoted token after charset=, ignoring case: content="text/html;
            // charset=gbk" yields gbk, while charset="gbk" has a quote after the equals sign and
            // gives no match. The first match anywhere in the decoded text wins, including
            // ordinary body text.
            string matchEncoding = @"(?i)\bcharset=(?<charset>[-a-zA-Z_0-9]+)";
            string charSet = Regex.Match(html, matchEncoding).Groups["charset"].Value;
            try
            {
                // An empty capture, or one shorter than three characters, returns null, so the
                // caller keeps its first decoding.
                if (charSet == "" || charSet.Length < 3)
                    return null;
                else
                    return charSet;
            }
            catch (System.ArgumentException)   //当编码错误时捕获
            {

                return null;
            }
        }
        /// <summary>
        /// Http Get
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public string Get(string url)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
                // ServerCertificateValidationCallback is process-wide, so setting it here affects
                // every later HTTPS request in the process, not only this one.
                if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                {
                    ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);  //当远端是https时为了不忽略对证书的检查采用这个，所以不成功
                }
                request.Method = "GET";
                request.AllowAutoRedirect = true;
                request.KeepAlive = true;
                request.Headers.Add("Upgrade-Insecure-Requests", "1");
                request.Headers.Add("Cache-Control", "max-age=0");
                // AddRequest overwrites this Accept whenever the Accept property is non-null,
                // which it is by default.
                request.Accept = "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8";

                AddRequest(request);
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                //解决转发后页面的url不变化问题；
                this.ResponseUri = response.ResponseUri;
                //Response信息
                ResponseHeaders = response.Headers;
                Stream myResponseStream = response.GetResponseStream();
                //检查响应的ContentType是否指定了编码，没有则使用_Encoding(构造函数中默认UTF8)
                string charset = response.ContentType;
                // Example: a Content-Type of text/html; charset=GBK gives GBK. A header without
                // charset= falls back to _Encoding.
                if (charset.Contains("charset="))
                {
                    int start = charset.IndexOf("charset=");
                    charset = charset.Remove(0, start + "charset=".Length).Trim();
                }
                else
                {
                    charset = "";
                }
                if (charset == "" || charset == null)
                {
                    charset = _Encoding;  //要是responese中没有就用默认的编码；
                }

                // The comparison is exact, so only the lowercase value gzip triggers manual
                // decompression.
                if (response.ContentEncoding == "gzip")   //内容解码为gzip；
                {
                    myResponseStream = new GZipStream(myResponseStream, CompressionMode.Decompress);
                }

                MemoryStream stream = new MemoryStream();   //开始获取返回值；
                byte[] buf = new byte[1024];   //以字节流的方式获得，该方法弥补下面方式无法解压的问题，使用这种方法是为了解码；
                int bytesRead = 0;
                // Copies the whole body into memory in 1 KB chunks, because a network or GZip
                // stream has no usable Length. The memory stream is then rewound and copied into
                // one array for decoding.
                while ((bytesRead = myResponseStream.Read(buf, 0, buf.Length)) > 0)
                {
                    stream.Write(buf, 0, bytesRead);
                }
                stream.Position = 0;
                byte[] readByte = new byte[stream.Length];
                stream.Read(readByte, 0, readByte.Length);
                // Encoding.GetEncoding throws for an unknown name, and the catch turns that into
                // an empty string.
                string str = Encoding.GetEncoding(charset).GetString(readByte);   //按照编码原本比较好使用这一句，解码，但是使用了第一行后有些页面的编码有错误需要下面一句更改编码；
                string pageCharset = GetPageCharset(str);
                // The comparison is case-sensitive, so header GBK and page gbk trigger a second
                // decode with the same encoding; this only costs time.
                if (pageCharset != null && pageCharset != charset)
                {
                    str = Encoding.GetEncoding(pageCharset).GetString(readByte);    //根据页面中的编码更改解码方式，经测试没问题；
                }
                stream.Close();
                myResponseStream.Close();
                response.Close();
                request.Abort();
                return str;
            }
            catch (Exception)
            {
                // Every failure returns an empty string, from a bad URL to an HTTP error status
                // raised by GetResponse, so callers cannot tell an error from an empty page.
                return "";
            }
        }

        /// <summary>
        /// Http Post 
        /// </summary>
        /// <param name="url"></param>
        /// <param name="postData"></param>
        /// <returns></returns>
        public string Post(params object[] param)
        {

            try
            {

                // param[0] is the URL and param[1] the form body. Fewer than two items, or a null
                // item, throws, and the catch turns that into an empty string.
                string postData = param[1].ToString();
                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.CreateDefault(new Uri(param[0].ToString()));
                if (param[0].ToString().StartsWith("https", StringComparison.OrdinalIgnoreCase))
                {
                    ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
                }


                request.Method = "POST";
                //需要添加contentType,同时传入的qstr为key=value&key1=value1形式；
                request.ContentLength = postData.Length;
                AddRequest(request);
                // An optional third item must be a CookieContainer. It replaces CookieCon because
                // it is assigned after AddRequest, and a wrong type fails the cast and returns an
                // empty string.
                if (param.Length > 2)
                {
                    request.CookieContainer = (CookieContainer)param[2];   //每个httphelpcookie放在httphelp中，所以用户测试时的cookie无效，并且请求reuqest的cookie永远为自己的cookie，form的cookie就没了
                }

                #region 直接转成字节流再写入
                // ContentLength is reset from the UTF-8 byte count because the earlier string
                // length is only a placeholder.
                byte[] byteArray = Encoding.UTF8.GetBytes(postData); // converting for sending as bytes
                request.ContentLength = byteArray.Length;
                using (Stream postStream = request.GetRequestStream())  //https://msdn.microsoft.com/zh-cn/library/bb355517.aspx , 使用 using 可确保正确调用 CloseableObject 上的 Close方法；
                {
                    postStream.Write(byteArray, 0, byteArray.Length);
                    postStream.Flush();
                    postStream.Close();
                }
                #endregion
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                //解决转发后页面的url不变化问题；
                this.ResponseUri = response.ResponseUri;
                ResponseHeaders = response.Headers;
                Stream myResponseStream = response.GetResponseStream();

                string charset = response.ContentType;
                if (charset.Contains("charset="))
                {
                    int start = charset.IndexOf("charset=");
                    charset = charset.Remove(0, start + "charset=".Length).Trim();
                }
                if (charset == "" || charset == null)
                {
                    charset = _Encoding;  //要是responese中没有就用默认的编码；
                }

                // Unlike Get, a non-empty _Encoding overrides the header charset. The constructor
                // default is utf-8, so the header is ignored unless _Encoding is cleared, though
                // the page charset can still switch the decoding below.
                if (null != this._Encoding && this._Encoding != "")  //这么搞就可以手动的，人为指定编码了；
                {
                    charset = _Encoding;
                }

                if (response.ContentEncoding == "gzip")   //内容解码为gzip；
                {
                    myResponseStream = new GZipStream(myResponseStream, CompressionMode.Decompress);
                }

                MemoryStream stream = new MemoryStream();   //开始获取返回值；
                byte[] buf = new byte[1024];   //以字节流的方式获得，该方法弥补下面方式无法解压的问题，使用这种方法是为了解码；
                int bytesRead = 0;
                while ((bytesRead = myResponseStream.Read(buf, 0, buf.Length)) > 0)
                {
                    stream.Write(buf, 0, bytesRead);
                }
                stream.Position = 0;
                byte[] readByte = new byte[stream.Length];
                stream.Read(readByte, 0, readByte.Length);
                string str = Encoding.GetEncoding(charset).GetString(readByte);   //按照编码原本比较好使用这一句，解码，但是使用了第一行后有些页面的编码有错误需要下面一句更改编码；
                string pageCharset = GetPageCharset(str);
                if (pageCharset != null && pageCharset != charset)
                {
                    str = Encoding.GetEncoding(pageCharset).GetString(readByte);    //根据页面中的编码更改解码方式，经测试没问题；
                }
                stream.Close();
                myResponseStream.Close();
                return str;
            }
            catch (Exception)
            {
                // Failures return an empty string, as in Get.
                return "";
            }

        }


        /// <summary>
        /// Posts JSONData as UTF-8 with content type application/json and reads the reply as UTF-8
        /// whatever the server declares. It builds its own request, so none of the profile
        /// properties, SetProxy or CookieCon apply, and exceptions, including HTTP error statuses,
        /// reach the caller.
        /// </summary>
        public string GetResponseData(string JSONData, string Url)
        {
            byte[] requestBytes = Encoding.UTF8.GetBytes(JSONData);
            //创建http web请求对象
            HttpWebRequest httpRequest = (HttpWebRequest)System.Net.WebRequest.Create(Url);
            httpRequest.Method = "POST";
            //设置http web请求报文长度
            httpRequest.ContentLength = requestBytes.Length;
            //设置http web请求类型
            httpRequest.ContentType = "application/json";
            //Header值
            httpRequest.Headers.Set("Pragma", "no-cache");
            //创建输入流
            Stream stream = httpRequest.GetRequestStream();
            stream.Write(requestBytes, 0, requestBytes.Length);
            stream.Close();
            //设置最大连接超时时间
            httpRequest.Timeout = 90000;
            // The timeout is 90,000 ms, or 90 s. It is assigned after the request stream was
            // opened, so it governs the wait for the response.
            HttpWebResponse webResponse = (HttpWebResponse)httpRequest.GetResponse();
            Stream responseStream = webResponse.GetResponseStream();
            StreamReader streamReader = new StreamReader(responseStream, Encoding.UTF8);
            string strResult = streamReader.ReadToEnd();
            //释放
            responseStream.Dispose();
            streamReader.Dispose();
            return strResult;
        }

        /// <summary>
        /// Same as Post, except the caller's contentType is set after AddRequest, so it is the one
        /// sent. Failure returns null here, not "".
        /// </summary>
        public string Post2(string url, string data, string contentType)
        {
            try
            {

                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.CreateDefault(new Uri(url));
                if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                {
                    ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
                }


                request.Method = "POST";
                request.ContentLength = data.Length;
                AddRequest(request);
                request.ContentType = contentType;  //此处是为了write时利用的；


                byte[] byteArray = Encoding.UTF8.GetBytes(data); // converting for sending as bytes
                // Example: data a=中 is three characters but five UTF-8 bytes, so ContentLength
                // must come from byteArray, not from data.Length.
                request.ContentLength = byteArray.Length;
                using (Stream postStream = request.GetRequestStream())  //https://msdn.microsoft.com/zh-cn/library/bb355517.aspx , 使用 using 可确保正确调用 CloseableObject 上的 Close方法；
                {
                    postStream.Write(byteArray, 0, byteArray.Length);
                    postStream.Flush();
                    postStream.Close();
                }
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                //解决转发后页面的url不变化问题；
                this.ResponseUri = response.ResponseUri;
                ResponseHeaders = response.Headers;
                Stream myResponseStream = response.GetResponseStream();

                string charset = response.ContentType;
                if (charset.Contains("charset="))
                {
                    int start = charset.IndexOf("charset=");
                    charset = charset.Remove(0, start + "charset=".Length).Trim();
                }
                if (charset == "" || charset == null)
                {
                    charset = _Encoding;  //要是responese中没有就用默认的编码；
                }

                // As in Post, a non-empty _Encoding wins over the header charset, and the page
                // charset check below can still change it.
                if (null != this._Encoding && this._Encoding != "")  //这么搞就可以手动的，人为指定编码了；
                {
                    charset = _Encoding;
                }

                if (response.ContentEncoding == "gzip")   //内容解码为gzip；
                {
                    myResponseStream = new GZipStream(myResponseStream, CompressionMode.Decompress);
                }

                MemoryStream stream = new MemoryStream();   //开始获取返回值；
                byte[] buf = new byte[1024];   //以字节流的方式获得，该方法弥补下面方式无法解压的问题，使用这种方法是为了解码；
                int bytesRead = 0;
                while ((bytesRead = myResponseStream.Read(buf, 0, buf.Length)) > 0)
                {
                    stream.Write(buf, 0, bytesRead);
                }
                stream.Position = 0;
                byte[] readByte = new byte[stream.Length];
                stream.Read(readByte, 0, readByte.Length);
                string str = Encoding.GetEncoding(charset).GetString(readByte);   //按照编码原本比较好使用这一句，解码，但是使用了第一行后有些页面的编码有错误需要下面一句更改编码；
                string pageCharset = GetPageCharset(str);
                if (pageCharset != null && pageCharset != charset)
                {
                    str = Encoding.GetEncoding(pageCharset).GetString(readByte);    //根据页面中的编码更改解码方式，经测试没问题；
                }
                stream.Close();
                myResponseStream.Close();
                return str;
            }
            catch (Exception)
            {
                return null;
            }

        }


        /// <summary>
        /// 通过POST方式提交数据信息
        /// </summary>
        /// <param name="url">需要提交的url地址</param>
        /// <param name="postData">具体的提交信息：如username=admin&password=password</param>
        public string PostUrl(string url, string postData)
        {
            //2 转换输入参数的编码类型，获取bytep[]数组
            byte[] byteArray = Encoding.UTF8.GetBytes(postData);

            //3初始化HttpWebRequest对象
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);

            //初始化CookieContainer，作为HttpWebRequest的属性，后续的HttpWebRequest对象的Cookie容器就是这个CookieContainer了
            CookieContainer container = new CookieContainer();
            // A fresh container per call means cookies set by the server are kept only across the
            // redirects of this request and are lost afterwards; the CookieCon property is not
            // used.
            webRequest.CookieContainer = container;

            webRequest.AllowAutoRedirect = true;
            webRequest.Method = "POST";

            webRequest.ContentType = "application/x-www-form-urlencoded";
            webRequest.ContentLength = byteArray.Length;

            //4：将byte数组中的每个元素写入到Post请求的流中
            Stream newStream = webRequest.GetRequestStream();
            newStream.Write(byteArray, 0, byteArray.Length);
            newStream.Close();

            //5：获取服务器端的响应信息
            HttpWebResponse response = (HttpWebResponse)webRequest.GetResponse();
            Stream stream = response.GetResponseStream();
            // The reply is read as UTF-8 without checking the response charset or a gzip encoding,
            // and no exception is caught.
            StreamReader reader = new StreamReader(stream, Encoding.UTF8);

            //6：回显服务器的响应消息
            string result = reader.ReadToEnd();
            reader.Close();
            response.Close();
            return result;
        }


        /// <summary>
        /// 证书校验回调
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="certificate"></param>
        /// <param name="chain"></param>
        /// <param name="errors"></param>
        /// <returns></returns>
        public static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            // Accepts a certificate only when there are no SSL policy errors, which matches the
            // default check. Being static, it can be assigned to the process-wide
            // ServicePointManager callback.
            return errors == SslPolicyErrors.None; //只接受校验通过的证书
        }
    }
}

/*
 * Reads and writes cookies in the WinINet per-user cookie store through P/Invoke. GetCookies and
 * SetCookies wrap InternetGetCookieEx and InternetSetCookieEx. SetCookies appends path=/ and an
 * expires attribute, formatted as an RFC 1123 UTC string, before the cookie is stored. GetErrMsg
 * turns the last Win32 error into text, so it must be called directly after a failing call.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
namespace CalneVel
{
    /// <summary>
    /// 抓包cookie不对准备使用自己模拟方法
    /// </summary>
    public class CookieHelper
    {
        [DllImport("Kernel32.dll")]
        private static extern Int32 FormatMessage(Int32 flag, ref IntPtr source, Int32 msgid,
                                                       Int32 langid, ref string buf, Int32 size, ref IntPtr args);


        [DllImport("wininet.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool InternetGetCookieEx(
  string pchURL, string pchCookieName,
  System.Text.StringBuilder pchCookieData,
  ref uint pcchCookieData,  // [in, out]. Ensure the BYVAL keyword.
  int dwFlags,              // [in]. Ensure the BYVAL keyword.
  IntPtr lpReserved);        // [in, optional].  Ensure the BYVAL keyword.


        [DllImport("wininet.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private extern static Int32 InternetSetCookieEx(
            [In]String lpszURL,
            [In]String lpszCookieName,
            [In]String lpszCookieData,
            [In]Int32 dwFlags,
            [In]IntPtr dwReserved);

        /// <summary>
        /// 获取指定Url对应的Cookie
        /// </summary>
        public static string GetCookies(string url, string cookieName)
        {
            //Cookie数据
            uint datasize = 256;
            // The first call uses a 256-character buffer. On failure, datasize holds the value the
            // API wrote back through the ref parameter, and the retry allocates that size. A
            // failure for any other reason, such as no matching cookie, also fails the retry, so
            // null covers both cases.
            System.Text.StringBuilder cookieData = new System.Text.StringBuilder((int)datasize);
            //调用wini32api函数InternetGetCookieEx获取该url的Cookie，返回成功与否
            if (!InternetGetCookieEx(url, cookieName, cookieData, ref datasize, 0x40, IntPtr.Zero))
            {
                //扩大缓冲区
                cookieData = new StringBuilder((int)datasize);
                if (!InternetGetCookieEx(url, cookieName, cookieData, ref datasize, 0x40, IntPtr.Zero))
                    return null;
            }
            return cookieData.ToString();
        }

        /// <summary>
        /// 设置指定Url对应的Cookie信息
        /// </summary>
        public static int SetCookies(string url, string cookieName, string cookieData, DateTime expiresDate)
        {
            //拼接Cookie的有效期
            cookieData = string.Format("{0};path=/;expires={1}", cookieData, expiresDate.ToUniversalTime().ToString("r"));
            //调用api设置Cookie
            return InternetSetCookieEx(url, cookieName, cookieData, 0x40, IntPtr.Zero);
        }

        /// <summary>
        /// Reads the error saved by the SetLastError imports, so any other P/Invoke call made in
        /// between replaces the code it formats. message stays null if FormatMessage itself fails.
        /// </summary>
        public static string GetErrMsg()
        {

            Int32 errorCode = Marshal.GetLastWin32Error();
            IntPtr none = IntPtr.Zero;
            String message = null;
            CookieHelper.FormatMessage(0x1300, ref none, errorCode, 0, ref message, 255, ref none);
            return message;
        }


    }
}

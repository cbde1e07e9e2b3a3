/*
 * Sets up log4net's basic console logging, takes the API base URL from the first argument and
 * fetches the user-info endpoint with an HTTP GET. It deserializes the reply into UserInfoData. If
 * that gives null, it logs why and exits with 1. Otherwise it prints the code, the message and,
 * when present, the user fields, and returns 0.
 */
using System;
using CalneVel;
using Comm;
using log4net.Config;

namespace Example
{
    /// <summary>
    /// Reads the signed-in user's details from the API whose base URL is the first argument.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            BasicConfigurator.Configure();
            // With no arguments, args[0] throws IndexOutOfRangeException before any request is
            // made.
            CalnoLinConfig.apiUrl = args[0];
            string url = CalnoLinConfig.apiUrl + CalnoLinConfig.GetUserInfoAPI;
            string reply = new LHttpHelp().Get(url);
            UserInfoData info = JsonHelper.DeserializeJsonToObject<UserInfoData>(reply);
            // Null covers both an empty reply, which Get returns when the host is unreachable, and
            // a reply that does not parse. The log message tells the two apart.
            if (info == null)
            {
                LogHelper.Error(reply == "" ? "No reply from " + url : "Reply from " + url + " is not JSON: " + reply);
                return 1;
            }
            Console.WriteLine("Code: {0}", info.Code);
            Console.WriteLine("Msg: {0}", info.Msg);
            // Data can be absent even when Code and Msg parse, so the user fields print only when
            // it is set.
            if (info.Data != null)
            {
                Console.WriteLine("ANickName: {0}", info.Data.ANickName);
                Console.WriteLine("isVip: {0}, isYearVip: {1}, AVIPEndTime: {2}", info.Data.isVip, info.Data.isYearVip, info.Data.AVIPEndTime);
            }
            return 0;
        }
    }
}

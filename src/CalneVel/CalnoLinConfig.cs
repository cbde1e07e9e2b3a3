/*
 * Holds one base server address and relative endpoint paths as static strings, with no methods.
 * The fields are public and not readonly, so any code can reassign them at run time.
 */
namespace CalneVel
{
    public class CalnoLinConfig
    {
        /// <summary>
        /// This address has no trailing slash, while every path below starts with one, so plain
        /// concatenation such as apiUrl + LoginAPI yields exactly one separator.
        /// </summary>
        public static string apiUrl = "https://www.videolibrary.example";
        public static string LoginAPI = "/Account/Login/LoginIn";
        public static string GetUserInfoAPI = "/Account/Service/UserInfo";
        /// <summary>
        /// The SPXZ and XSPXZ entries come in pairs that point to different route groups, data
        /// versus Video.
        /// </summary>
        public static string GetSPXZPlatformAPI = "/Mediabrary/data/Platform";
        public static string GetSPXZFieldByPlatformAPI = "/Mediabrary/data/AuthorCategory";
        public static string GetXSPXZPlatformAPI = "/Mediabrary/Video/GetAuthorPlate";
        public static string GetXSPXZFieldByPlatformAPI = "/Mediabrary/Video/GetAuthorCategory";
        public static string GetSPXZHotContentAPI = "/Mediabrary/data/HotMContentVideoSearch";
        public static string GetXSPXZHotContentAPI = "/Mediabrary/Video/HotMContentVideoSearch";
        public static string GetGJZZXXHotContentAPI = "/tools/gallery/authorarticle";
        public static string GetAuthorByURLAPI = "/Mediabrary/Monitor/AddAuthorMonitoringByURL";
        public static string GetSPXZDownUrlsAPI = "/Mediabrary/Video/GetVideoDownloadByUrl";
        public static string GetXSPXZDownUrlsAPI = "/Mediabrary/Video/GetDownload";
        public static string GetRetryDownUserAPI = "/Mediabrary/Video/GetVideoDownloadByGUrl";
        /// <summary>
        /// This path sits under /Common rather than /Account, /Mediabrary or /tools.
        /// </summary>
        public static string CheckUpdate = "/Common/App/CheckUpdate2";
    }
}

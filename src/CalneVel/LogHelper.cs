using System;
using log4net;

namespace CalneVel
{
    /// <summary>
    /// Thin static wrapper over one log4net logger named after LogHelper. Output depends on the
    /// log4net configuration, so calls are silent if none is loaded.
    /// </summary>
    public class LogHelper
    {
        /// <summary>
        /// Every message is logged under this one logger, so the logger name does not show the
        /// calling class.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(LogHelper));

        public LogHelper()
        { }

        /// <summary>
        /// 记录致命错误日志
        /// </summary>
        /// <param name="errorMsg"></param>
        public static void Fatal(object o)
        {
            log.Fatal(o);
        }

        /// <summary>
        /// 记录致命错误日志
        /// </summary>
        /// <param name="errorMsg"></param>
        public static void Fatal(object o, Exception e)
        {
            log.Fatal(o, e);
        }

        /// <summary>
        /// 记录错误
        /// </summary>
        /// <param name="errorMsg"></param>
        public static void Error(object o)
        {
            log.Error(o);
        }

        /// <summary>
        /// 记录错误
        /// </summary>
        /// <param name="errorMsg"></param>
        public static void Error(object o, Exception e)
        {
            log.Error(o, e);
        }

        /// <summary>
        /// 记录警示
        /// </summary>
        /// <param name="errMsg"></param>
        public static void Warn(object o)
        {
            log.Warn(o);
        }

        /// <summary>
        /// 记录警示
        /// </summary>
        /// <param name="errMsg"></param>
        public static void Warn(object o, Exception e)
        {
            log.Warn(o, e);
        }

        /// <summary>
        /// 记录关键信息
        /// </summary>
        /// <param name="infoMsg"></param>
        public static void Info(object o)
        {
            log.Info(o);
        }

        /// <summary>
        /// 记录关键信息
        /// </summary>
        /// <param name="infoMsg"></param>
        public static void Info(object o,Exception e)
        {
            log.Info(o,e);
        }

        /// <summary>
        /// 记录调试信息
        /// </summary>
        /// <param name="debugMsg"></param>
        public static void Debug(object o)
        {
            log.Debug(o);
        }

        /// <summary>
        /// 记录调试信息
        /// </summary>
        /// <param name="debugMsg"></param>
        public static void Debug(object o,Exception e)
        {
            log.Debug(o,e);
        }
    }
}

/*
 * Appends timestamped, typed log lines to a per-day file in an AppLog folder under the web
 * application's physical root, creating the folder when it is missing. One static lock guards both
 * the lazily built shared instance and every file write, so entries from concurrent callers are
 * not interleaved.
 */
using System;
using System.Web;
using System.Web.Hosting;
using System.IO;

/// <summary>
/// This class is used to create Log information
/// </summary>
namespace PeltabexSupportServices.App_Code
{
    public enum LogType
    {
        Info,
        Message,
        Exception
    }

    public sealed class Logger
    {
        public bool IsTrackActive;

        private static Logger logInstance = null;
        private static readonly Object padlock = new Object();

        public Logger()
        {
        }

        /// <summary>
        /// Builds the instance on first access only; the lock stops two first callers from each
        /// creating one.
        /// </summary>
        public static Logger GetInstance
        {
            get
            {
                lock (padlock)
                {
                    if (logInstance == null)
                    {
                        logInstance = new Logger();
                    }
                    return logInstance;
                }
            }
        }

        public void Log(LogType logType, string strContent)
        {
            string strPath = Path.Combine(HostingEnvironment.ApplicationPhysicalPath, "AppLog");
            if (!Directory.Exists(strPath))
            {
                Directory.CreateDirectory(strPath);
            }

            // The local date names the file, so entries roll into a new file once the date
            // changes.
            string StrDate = string.Format("{0:yyyy-MM-dd}", DateTime.Now);

            string LogdtPath = Path.Combine(HostingEnvironment.ApplicationPhysicalPath, "AppLog", StrDate + " LogHR.log");
            // Each line reads: timestamp, " __ ", the LogType name, " : ", then the content.
            string logMsg = string.Format("{0:yyyy-MM-dd HH:mm:ss} __ {1}", DateTime.Now, logType.ToString() + " : " + strContent);

            // One writer at a time: concurrent requests share the day's file.
            lock (padlock)
            {
                if (!File.Exists(LogdtPath))
                {
                    using (StreamWriter sw = File.CreateText(LogdtPath))
                    {
                        sw.WriteLine(logMsg);
                    }
                }
                else
                {
                    using (StreamWriter sw = File.AppendText(LogdtPath))
                    {
                        sw.WriteLine(logMsg);
                    }
                }
            }

        }
    }


}

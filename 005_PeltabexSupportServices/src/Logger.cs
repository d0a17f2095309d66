/*
 * Appends timestamped lines to a per-day file under the application's AppLog folder through a
 * lazily created shared Logger; one static lock guards both instance creation and every write.
 */
using BusinessLogicLayer;
using FensaTro;
using PeltabexSupportServicesResponse;
using System;
using System.Data.SqlTypes;
using System.IO.Compression;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Web;
using System.Security.Cryptography;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Data.Entity.Validation;
using PeltabexSupportServices.App_Code;
namespace PeltabexSupportServices
{
    public sealed class Logger
    {
        /// <summary>
        /// Created on first read of GetInstance; the public constructor still allows other
        /// instances, which share the static lock.
        /// </summary>
        private static Logger logInstance = null;
        private static readonly object padlock = new object();
        public bool IsTrackActive;
        public Logger() { }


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
            var logFolderPath = System.IO.Path.Combine(System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath, "AppLog");
            if (!Directory.Exists(logFolderPath))
            {
                Directory.CreateDirectory(logFolderPath);
            }
            // A new file starts each local day; this DateTime.Now read is separate from the one
            // stamping the line.
            string filePath = System.IO.Path.Combine(System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath, "AppLog", String.Format("{0:yyyy-MM-dd}", DateTime.Now) + " LogSupport.log");
            // Each line reads "timestamp __ Type : content", the type being the enum member name.
            string str = String.Format("{0:yyyy-MM-dd HH:mm:ss} __ {1}", DateTime.Now, logType.ToString() + " : " + strContent);
            // One writer at a time: concurrent requests share the day's file.
            lock (padlock)
            {
                // Checking existence inside the lock keeps another writer in this process from
                // creating the file between check and write.
                if (!File.Exists(filePath))
                {
                    using (StreamWriter sw = File.CreateText(filePath))
                    {
                        sw.WriteLine(str);
                    }
                }
                else
                {
                    using (StreamWriter sw = File.AppendText(filePath))
                    {
                        sw.WriteLine(str);
                    }
                }
            }
        }
    }
}

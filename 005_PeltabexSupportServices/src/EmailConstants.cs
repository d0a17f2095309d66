/*
 * Reads mail settings from appSettings into static fields once, when the class is first used.
 */
using System;
using System.Web;
using System.Configuration;

namespace PeltabexSupportServices
{
    public static class EmailConstants
    {
        public static string Email_Id = ConfigurationManager.AppSettings["Email_Id"].ToString();
        public static string Subject = ConfigurationManager.AppSettings["Subject"].ToString();
        public static string Server_Name = ConfigurationManager.AppSettings["Server_Name"].ToString();
        /// <summary>
        /// A missing Server_Port gives 0, but a missing string key makes ToString throw, and the
        /// class cannot then be used.
        /// </summary>
        public static int Server_Port = Convert.ToInt32(ConfigurationManager.AppSettings["Server_Port"]);
        public static string Password = ConfigurationManager.AppSettings["Password"].ToString();
    }
}

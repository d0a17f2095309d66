/*
 * Assigns the shared static SqlHelper.strConnectionString through a write-only property; nothing
 * here reads it back.
 */
using DataAccessLayer;
using System.Web;


namespace BusinessLogicLayer
{
    public class DBConnectionBL
    {
        public static string SetConnectionString
        {
            set
            {
                SqlHelper.strConnectionString = value;
            }
        }
    }
}

using System.Collections.Generic;
namespace FensaTro.ExtensionMethods
{
    public static class ListExtension
    {
        /// <summary>
        /// One counter shared by every list of every element type; the last value set wins for all
        /// callers and threads.
        /// </summary>
        private static int _cnt = 0;

        /// <summary>
        /// The list argument is ignored, so the count is not tied to this list instance.
        /// </summary>
        public static void setTotalRecordCount<T>(this List<T> list, int value)
        {
            _cnt = value;
        }

        /// <summary>
        /// Returns the last count set on any list, or 0 if none has been set since the type loaded.
        /// </summary>
        public static int getTotalRecordCount<T>(this List<T> list)
        {
            return _cnt;
        }
    }

}

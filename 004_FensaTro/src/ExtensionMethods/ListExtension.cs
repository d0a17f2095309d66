using System.Collections.Generic;
using System.Runtime.CompilerServices;
namespace FensaTro.ExtensionMethods
{
    public static class ListExtension
    {
        /// <summary>
        /// Each list's own count, kept for as long as the list lives, so requests on other threads
        /// don't see it.
        /// </summary>
        private static readonly ConditionalWeakTable<object, object> _cnt = new ConditionalWeakTable<object, object>();

        /// <summary>
        /// Stores the count on this list instance.
        /// </summary>
        public static void setTotalRecordCount<T>(this List<T> list, int value)
        {
            _cnt.Remove(list);
            _cnt.Add(list, value);
        }

        /// <summary>
        /// Returns the count set on this list, or 0 if none has been set.
        /// </summary>
        public static int getTotalRecordCount<T>(this List<T> list)
        {
            object value;
            return _cnt.TryGetValue(list, out value) ? (int)value : 0;
        }
    }

}

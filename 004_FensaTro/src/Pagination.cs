/*
 * Page position and size, inherited by HotFixDetailsFilter and TicketBrowseFilter.
 */
using System.Runtime.Serialization;

namespace FensaTro
{
    [DataContract]
    public class Pagination
    {
        [DataMember]
        public int PageIndex { get; set; }

        [DataMember]
        public int PageSize { get; set; }
    }
}

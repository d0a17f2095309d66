/*
 * Filter for paging through tickets by Guid, module, date range, work item, status and description
 * text, with PageIndex and PageSize inherited from Pagination.
 */
using System;
using System.Runtime.Serialization;

namespace FensaTro
{
    [DataContract]
    public class TicketBrowseFilter : Pagination
    {
        [DataMember]
        public int Guid { get; set; }
        [DataMember]
        public int Module_Id { get; set; }

        /// <summary>
        /// Dates are strings, and their format is not checked here.
        /// </summary>
        [DataMember]
        public string FromDate { get; set; }

        [DataMember]
        public string ToDate { get; set; }

        [DataMember]
        public int WorkItem_Id { get; set; }

        [DataMember]
        public int Status { get; set; }

        [DataMember]
        public string Description { get; set; }
    }
}

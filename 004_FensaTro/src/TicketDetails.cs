/*
 * Header data for one ticket, used as the element type of TicketDetailsSummary.lstHeaderData. It
 * pairs several ids with their display text, such as Module_Id with Module_name and Status with
 * Status_Desc, so a client can show names without lookups. WI_date and Target_Date travel as
 * strings.
 */
using System;
using System.Runtime.Serialization;

namespace FensaTro
{
    [DataContract]
    public class TicketDetails
    {
        [DataMember]
        public int Customer_Id { get; set; }
        [DataMember]
        public int WorkItem_Id { get; set; }
        [DataMember]
        public int Token_No { get; set; }
        [DataMember]
        public string WI_date { get; set; }
        [DataMember]
        public int Module_Id { get; set; }
        [DataMember]
        public string Version { get; set; }
        [DataMember]
        public string WorkItem_Desc { get; set; }
        [DataMember]
        public int Contact_Id { get; set; }
        [DataMember]
        public string User_Name { get; set; }
        [DataMember]
        public string Reported_By { get; set; }
        [DataMember]
        public int PID { get; set; }
        [DataMember]
        public int Employee_Id { get; set; }
        [DataMember]
        public int How_Reported { get; set; }
        [DataMember]
        public int Priority_Id { get; set; }
        [DataMember]
        public int SCType_Id { get; set; }
        [DataMember]
        public int SCType_Parent_Id { get; set; }
        [DataMember]
        public string Status_Desc { get; set; }
        [DataMember]
        public string Assign_To_Name { get; set; }
        [DataMember]
        public string Module_name { get; set; }
        [DataMember]
        public int Status { get; set; }
        /// <summary>
        /// Guid is an int, matching the int Guid in TicketBrowseFilter.
        /// </summary>
        [DataMember]
        public int Guid { get; set; }
        [DataMember]
        public string Customer_Name { get; set; }
        /// <summary>
        /// Efforts_Assigned and Time_Spent are decimal, as is Time_Spent in AssignMentDetails, so
        /// fractional values pass through unrounded.
        /// </summary>
        [DataMember]
        public decimal Efforts_Assigned { get; set; }
        [DataMember]
        public string Target_Date { get; set; }
        [DataMember]
        public decimal Time_Spent { get; set; }

    }
}

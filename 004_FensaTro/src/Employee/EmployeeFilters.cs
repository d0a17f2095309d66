/*
 * Data contracts for ticket searches, ticket result rows, contact lists, work-item progress and
 * assignment entries, and per-employee token summaries. Every property carries [DataMember], so
 * DataContractSerializer writes and reads each one by its property name, and none of the classes
 * holds logic. TicketDetailsFilter is the only class with a base type. It derives from Pagination,
 * so its serialized form also carries whatever data members that base declares. Dates appear as
 * strings throughout, which leaves parsing and range checks to the code that fills or reads these
 * objects.
 */
namespace FensaTro.Employee
{
    using System;
    using System.Runtime.Serialization;

    #region [ SEARCH CRETERIA ]
    /// <summary>
    /// Integer criteria such as Customer_Id, Module_Id, Status and Assigned_To default to 0 when
    /// not supplied. A consumer must therefore decide whether 0 means "no filter" or a real key.
    /// </summary>
    [DataContract]
    public class TicketDetailsFilter : Pagination
    {
        [DataMember]
        public int Customer_Id { get; set; }
        [DataMember]
        public int Module_Id { get; set; }
        /// <summary>
        /// FromDate and ToDate are plain strings, so an empty, reversed or malformed range reaches
        /// the consumer unchanged.
        /// </summary>
        [DataMember]
        public string FromDate { get; set; }
        [DataMember]
        public string ToDate { get; set; }
        [DataMember]
        public string TicketNo { get; set; }
        [DataMember]
        public int Status { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public int Assigned_To { get; set; }
        [DataMember]
        public int Flag_DordezoPID { get; set; }
    }

    /// <summary>
    /// A ticket result row. Status holds the numeric code and Status_Desc its text, and nothing
    /// here keeps the two in step.
    /// </summary>
    [DataContract]
    public class EPTicketDetails
    {
        [DataMember]
        public int Customer_Id { get; set; }
        [DataMember]
        public string Customer_Name { get; set; }
        [DataMember]
        public int Module_Id { get; set; }
        [DataMember]
        public int WorkItem_Id { get; set; }
        [DataMember]
        public int Token_No { get; set; }
        [DataMember]
        public string Module_name { get; set; }
        [DataMember]
        public string Version { get; set; }
        /// <summary>
        /// WI_date and Resolve_Date are strings, so sorting them gives text order rather than date
        /// order unless the format happens to sort the same way.
        /// </summary>
        [DataMember]
        public string WI_date { get; set; }
        [DataMember]
        public string WorkItem_Desc { get; set; }
        [DataMember]
        public int Status { get; set; }
        [DataMember]
        public string Status_Desc { get; set; }
        [DataMember]
        public string PID_Name { get; set; }
        [DataMember]
        public string Assign_To_Name { get; set; }
        [DataMember]
        public string Resolve_Date { get; set; }

        [DataMember]
        public int PIDType_Id { get; set; }

        [DataMember]
        public int Priority_Id { get; set; }

        /// <summary>
        /// Is_Escalate is an int rather than a bool, so values other than 0 and 1 survive
        /// serialization unchanged.
        /// </summary>
        [DataMember]
        public int Is_Escalate { get; set; }
    }

    /// <summary>
    /// One contact row joined with its customer's id and name. The phone-type fields are strings,
    /// while Contact_No and Status are ints that default to 0 when omitted.
    /// </summary>
    [DataContract]
    public class ContactBrowse
    {
        [DataMember]
        public int Customer_Id { get; set; }
        [DataMember]
        public string Customer_Name { get; set; }
        [DataMember]
        public int Contact_Id { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Department { get; set; }
        [DataMember]
        public string Designation { get; set; }
        [DataMember]
        public string Email { get; set; }
        [DataMember]
        public string Mobile { get; set; }
        [DataMember]
        public string Office { get; set; }
        [DataMember]
        public string Fax { get; set; }
        [DataMember]
        public string Personal { get; set; }
        [DataMember]
        public string Location { get; set; }
        [DataMember]
        public string Remark { get; set; }
        [DataMember]
        public int Contact_No { get; set; }
        [DataMember]
        public int Status { get; set; }
    }

    /// <summary>
    /// Despite the Filter suffix, this holds one set of progress values rather than search ranges:
    /// a date, version, status id, remark and user name for a single WorkItem_Id.
    /// </summary>
    [DataContract]
    public class WorkItem_ProgressFilter
    {
        [DataMember]
        public int WorkItem_Id { get; set; }
        [DataMember]
        public string Progress_Date { get; set; }
        [DataMember]
        public int SCType_ID { get; set; }
        [DataMember]
        public string Version { get; set; }
        [DataMember]
        public int WorkItem_Status_Id { get; set; }
        [DataMember]
        public string Remark { get; set; }
        [DataMember]
        public string User_Name { get; set; }
    }

    /// <summary>
    /// Holds the values of one assignment of WorkItem_Id to the int key in Assign_to. Reason_Id and
    /// WIAssignment_Id deserialize as 0 when absent.
    /// </summary>
    [DataContract]
    public class WorkItem_AssignmentFilter
    {
        [DataMember]
        public int WIAssignment_Id { get; set; }
        [DataMember]
        public int WorkItem_Id { get; set; }
        [DataMember]
        public int Assign_to { get; set; }
        [DataMember]
        public string Assign_In_Date { get; set; }
        [DataMember]
        public string Assigner_Remark { get; set; }
        [DataMember]
        public string User_Name { get; set; }
        [DataMember]
        public int Reason_Id { get; set; }
    }
    #endregion

    #region [ SUMMARY ]

    /// <summary>
    /// Per-employee counters. The three token counts are ints, but Todays_Efforts is a string, so
    /// any arithmetic on effort must parse it first.
    /// </summary>
    [DataContract]
    public class TokenSummary
    {
        [DataMember]
        public int Emp_Id { get; set; }
        [DataMember]
        public int Pending_Tokens { get; set; }
        [DataMember]
        public int PendingEscalated { get; set; }
        [DataMember]
        public int Todays_Closed_Tokens { get; set; }
        [DataMember]
        public string Todays_Efforts { get; set; }
    }

    /// <summary>
    /// A minimal id-and-text pair with no further fields.
    /// </summary>
    [DataContract]
    public class RemarkData
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string Description { get; set; }
    }

    #endregion
}

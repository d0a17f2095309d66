/*
 * Contracts for a customer record and for the full detail view of one ticket. TicketDetailsSummary
 * gathers eight typed lists so one response can carry everything about a work item: header rows,
 * comments, sign-off steps, escalation map and entries, documents, progress and assignments. Every
 * property in this file is a plain auto-property, so unset lists stay null and unset numbers stay
 * zero. Dates travel as strings whose format is not fixed here.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace FensaTro
{
    [DataContract]
    public class Customer
    {
        [DataMember]
        public int Customer_Id { get; set; }

        [DataMember]
        public string Customer_Name { get; set; }

        [DataMember]
        public string Address { get; set; }

        /// <summary>
        /// GUID is an int, not a System.Guid, so it carries a plain number rather than a 128-bit
        /// identifier.
        /// </summary>
        [DataMember]
        public int GUID { get; set; }

        [DataMember]
        public int Installation_ID { get; set; }

        [DataMember]
        public string Accounts_Contact_Person { get; set; }
        
        [DataMember]
        public string Accounts_Contact_No { get; set; }

        [DataMember]
        public string Accounts_Email_Id { get; set; }

        [DataMember]
        public string IT_Contact_Person { get; set; }

        [DataMember]
        public string IT_Email_Id { get; set; }

        [DataMember]
        public string Version_Plan { get; set; }

        [DataMember]
        public int No_Of_Lic { get; set; }

        [DataMember]
        public int pid { get; set; }

        /// <summary>
        /// Validity dates are text, so the consumer must parse them before comparing or ordering.
        /// </summary>
        [DataMember]
        public string Valid_From { get; set; }

        [DataMember]
        public string Valid_Till { get; set; }

        [DataMember]
        public string PidStatus { get; set; }
    }

    /// <summary>
    /// Each property is a List of a single element type, which is the shape
    /// ObjectSerilizer.ConvertToType fills: it assigns inner lists to properties by the position
    /// GetProperties gives them.
    /// </summary>
    [DataContract]
    public class TicketDetailsSummary
    {
        [DataMember]
        public List<TicketDetails> lstHeaderData { get; set; }
        [DataMember]
        public List<CommentDetails> lstCommentList { get; set; }
        [DataMember]
        public List<SignOFFDetails> lstSignOFFDetails { get; set; }
        [DataMember]
        public List<EscalationMap> lstEscalationMap { get; set; }
        [DataMember]
        public List<EscalationDetails> lstEscalationDetails { get; set; }
        /// <summary>
        /// Uses the Document type from FensaTro.DocumentManagement, which must itself be
        /// serializable by DataContractSerializer for this list to travel.
        /// </summary>
        [DataMember]
        public List<FensaTro.DocumentManagement.Document> lstDocumentList { get; set; }
        [DataMember]
        public List<ProgressDetails> lstProgressDetails { get; set; }
        [DataMember]
        public List<AssignMentDetails> lstAssignmentDetails { get; set; }
    }

    [DataContract]
    public class CommentDetails
    {
        [DataMember]
        public int SrNo { get; set; }
        [DataMember]
        public int WI_Id { get; set; }
        [DataMember]
        public string CommentDate { get; set; }
        [DataMember]
        public string Comments { get; set; }
        [DataMember]
        public string Comment_By { get; set; }
    }

    [DataContract]
    public class SignOFFDetails
    {
        [DataMember]
        public string Status { get; set; }
        [DataMember]
        public string Remark { get; set; }
        [DataMember]
        public string User_Name { get; set; }
        /// <summary>
        /// Both the due status id and its description are carried, so a client can show the text
        /// without a lookup.
        /// </summary>
        [DataMember]
        public int Due_Status_id { get; set; }
        [DataMember]
        public string Due_status_Desc { get; set; }
        [DataMember]
        public string ProgressDate { get; set; }
        [DataMember]
        public int Rej_Status_Id { get; set; }
    }

    [DataContract]
    public class EscalationMap
    {
        [DataMember]
        public int Level_id { get; set; }
        [DataMember]
        public string Name { get; set; }
    }

    [DataContract]
    public class EscalationDetails
    {
        [DataMember]
        public int Level_id { get; set; }
        [DataMember]
        public int SrNo { get; set; }
        [DataMember]
        public string LevelDate { get; set; }
        [DataMember]
        public string Comments { get; set; }
        [DataMember]
        public string Comment_By { get; set; }
    }

    [DataContract]
    public class ProgressDetails
    {
        /// <summary>
        /// Without [DataMember], DataContractSerializer leaves WorkItem_Id out, so the value exists
        /// on the object in process but is never sent or received.
        /// </summary>
        public int WorkItem_Id { get; set; }
        [DataMember]
        public string ProgressDate { get; set; }
        [DataMember]
        public string Remark { get; set; }
        [DataMember]
        public string User_Name { get; set; }
        [DataMember]
        public string Status { get; set; }
    }

    [DataContract]
    public class AssignMentDetails
    {
        [DataMember]
        public int WorkItem_Id { get; set; }
        [DataMember]
        public int WIAssignment_Id { get; set; }
        [DataMember]
        public string Assign_In_Date { get; set; }
        [DataMember]
        public string Assigner_Remark { get; set; }
        [DataMember]
        public string Assigned_By { get; set; }
        [DataMember]
        public int Emp_Id { get; set; }
        [DataMember]
        public string Emp_Name { get; set; }
        /// <summary>
        /// Decimal, so fractional time values are kept exactly.
        /// </summary>
        [DataMember]
        public decimal Time_Spent { get; set; }
        [DataMember]
        public int Reason_Id { get; set; }
        [DataMember]
        public string Reason_Description { get; set; }
    }

}

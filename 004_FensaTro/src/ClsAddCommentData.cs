/*
 * Request and response contracts for work item actions: adding a comment, escalating, signing off,
 * filtering, and asking for or returning token counts. Each class is a flat property bag, and with
 * [DataContract] on the class, DataContractSerializer sends only the [DataMember] properties,
 * under their property names. The four action classes repeat WorkItem_Id, Customer_Id, UserName
 * and Remark and differ only in one or two extra fields.
 */
using System.Runtime.Serialization;

namespace FensaTro
{
    [DataContract]
    public class AllCommentsData
    {
        [DataMember]
        public int WorkItem_Id { get; set; }

        [DataMember]
        public int Customer_Id { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string Remark { get; set; }

        /// <summary>
        /// Spelled EmailID here but Email_Id in the sibling classes, and the property name is the
        /// wire name, so clients must use each spelling exactly as it stands.
        /// </summary>
        [DataMember]
        public string EmailID { get; set; }
    }

    [DataContract]
    public class EscalationData
    {
        [DataMember]
        public int WorkItem_Id { get; set; }

        [DataMember]
        public int Customer_Id { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string Remark { get; set; }

        [DataMember]
        public int Level_Id { get; set; }

        [DataMember]
        public string Email_Id { get; set; }
    }

    [DataContract]
    public class SignoffData
    {
        [DataMember]
        public int WorkItem_Id { get; set; }

        [DataMember]
        public int Customer_Id { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string Remark { get; set; }

        [DataMember]
        public int New_Status_Id { get; set; }

        [DataMember]
        public string Email_Id { get; set; }
    }

    [DataContract]
    public class FilterData
    {
        [DataMember]
        public int WorkItem_Id { get; set; }

        [DataMember]
        public int Customer_Id { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string Remark { get; set; }

        [DataMember]
        public string Email_Id { get; set; }

        /// <summary>
        /// OpenCloseStatus is a plain int, and this class checks no range or set of values for it.
        /// </summary>
        [DataMember]
        public int OpenCloseStatus { get; set; }
    }
    [DataContract]
    public class TokenSummaryFilter
    {
        [DataMember]
        public int Customer_Id { get; set; }

        [DataMember]
        public string UserName { get; set; }
    }

    /// <summary>
    /// Holds five separate counts, and nothing here keeps them consistent with one another, so any
    /// rule about sums or subsets is up to whatever fills them.
    /// </summary>
    [DataContract]
    public class TokenSummaryData
    {
        [DataMember]
        public int Total_Tokens { get; set; }

        [DataMember]
        public int Pending_Tokens { get; set; }

        [DataMember]
        public int PendingForSignOff { get; set; }

        [DataMember]
        public int PendingEscalated { get; set; }

        [DataMember]
        public int Closed_Tokens { get; set; }
    }
}

/*
 * Contracts for sending an alert and for choosing what an email concerns. EmailAlertParameters
 * holds the recipients, subject, mail body and a separate SMS text. EmailFilters identifies the
 * work item, process and reference, plus the sender and the user.
 */
using System.Runtime.Serialization;

namespace FensaTro
{
    [DataContract]
    public class EmailAlertParameters
    {
        [DataMember]
        public int Item_Id { get; set; }
        [DataMember]
        public string Email_To { get; set; }
        [DataMember]
        public string Email_CC { get; set; }
        [DataMember]
        public string Email_Subject { get; set; }
        [DataMember]
        public string Email_Text { get; set; }
        [DataMember]
        public string SMS_Text { get; set; }
    }

    [DataContract]
    public class EmailFilters
    {
        [DataMember]
        public int WorkItem_Id { get; set; }

        [DataMember]
        public int Process_Id { get; set; }

        [DataMember]
        public int Ref_Id { get; set; }

        [DataMember]
        public string Email_From { get; set; }

        [DataMember]
        public string UserName { get; set; }
    }
}

/*
 * Selects a single ticket for a user by customer and work item id, with an integer Mode whose
 * values this class does not define.
 */
using System.Runtime.Serialization;

namespace FensaTro
{
    [DataContract]
    public class TicketListSingleFilter
    {
        [DataMember]
        public int Customer_Id { get; set; }

        [DataMember]
        public int WorkItem_Id { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public int Mode { get; set; }
    }
}

/*
 * Holds one feedback entry on a work item, with integer ids and Rating and with the date, comment
 * and user name as text.
 */
using System.Runtime.Serialization;

namespace FensaTro
{
    [DataContract]
    public class WorkItemFeedback
    {
        #region Properties

        [DataMember]
        public int Feedback_Id { get; set; }

        [DataMember]
        public string Feedback_Date { get; set; }

        [DataMember]
        public int WorkItem_Id { get; set; }

        /// <summary>
        /// Rating is a plain int with no bound set here, and it reads 0 when not supplied.
        /// </summary>
        [DataMember]
        public int Rating { get; set; }

        [DataMember]
        public string Comment { get; set; }

        [DataMember]
        public string UserName { get; set; }
        #endregion


    }
}

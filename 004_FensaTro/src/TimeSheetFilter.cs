/*
 * Selection values: Employee_Id, Customer_ID and Module_Id as ints, and Date and IS_GENERAL as
 * text; ints left unset read 0.
 */
using System.Runtime.Serialization;

namespace FensaTro
{
    [DataContract]
    public class TimeSheetFilter
    {
        #region Properties

        [DataMember]
        public int Employee_Id { get; set; }

        [DataMember]
        public string Date { get; set; }

        /// <summary>
        /// Customer_ID is cased differently from the Customer_Id used elsewhere, and serialized
        /// member names are case-sensitive.
        /// </summary>
        [DataMember]
        public int Customer_ID { get; set; }

        [DataMember]
        public string IS_GENERAL { get; set; }

        [DataMember]
        public int Module_Id { get; set; }
        #endregion


    }
}

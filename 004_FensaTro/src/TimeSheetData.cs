/*
 * One flattened timesheet row that puts customer, PID, work item, module and time entry fields in
 * a single object, with no nested lists. Ids are ints, amounts are decimals, and dates are kept as
 * text.
 */
using System.Runtime.Serialization;
namespace FensaTro
{
    [DataContract]
    public class TimeSheetData
    {
        [DataMember]
        public string IS_GENERAL { get; set; }

        [DataMember]
        public int SERIES { get; set; }

        /// <summary>
        /// GUID is an int here, unlike the GUID string in SendOTPFilter, so a value cannot pass
        /// between the two without conversion.
        /// </summary>
        [DataMember]
        public int GUID { get; set; }

        [DataMember]
        public int Customer_Id { get; set; }

        [DataMember]
        public string Customer_Name { get; set; }

        [DataMember]
        public int PID { get; set; }

        [DataMember]
        public string PID_Name { get; set; }

        [DataMember]
        public string Valid_From { get; set; }

        [DataMember]
        public string Valid_Till { get; set; }

        [DataMember]
        public int WorkItem_Id { get; set; }

        [DataMember]
        public int WorkItemMaster_Id { get; set; }

        [DataMember]
        public string WI_Date { get; set; }

        [DataMember]
        public string WorkItem_Name { get; set; }

        [DataMember]
        public string WorkItem_Desc { get; set; }

        [DataMember]
        public string WIRemark { get; set; }

        /// <summary>
        /// Days_Assigned, Time_Spent and TotTimeSpent are decimals, so fractions survive; for
        /// example 1.5 stays 1.5 rather than being rounded.
        /// </summary>
        [DataMember]
        public decimal Days_Assigned { get; set; }

        [DataMember]
        public string CommittedDelivery_Date { get; set; }

        [DataMember]
        public int Status { get; set; }

        [DataMember]
        public int Module_Id { get; set; }

        [DataMember]
        public string Module_name { get; set; }

        [DataMember]
        public int Assign_Status { get; set; }

        [DataMember]
        public int TS_ID { get; set; }

        [DataMember]
        public decimal Time_Spent { get; set; }

        [DataMember]
        public string TimeRemark { get; set; }


        [DataMember]
        public decimal TotTimeSpent { get; set; }

        [DataMember]
        public int Token_No { get; set; }

        [DataMember]
        public string ActualDeliveryDate { get; set; }

    }
}

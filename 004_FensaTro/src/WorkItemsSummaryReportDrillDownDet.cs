/*
 * One flat row of a drill-down report: who asked for it and from which host, plus customer,
 * employee, module and work item fields with their dates and an integer Age.
 */
using System.Runtime.Serialization;
namespace FensaTro
{
    [DataContract]
    public class WorkItemsSummaryReportDrillDownDet
    {
        [DataMember]
        public string UserName { get; set; }
        [DataMember]
        public string HostName { get; set; }
        [DataMember]
        public string ReportName { get; set; }
        [DataMember]
        public int Customer_Id { get; set; }
        [DataMember]
        public string Customer_Name { get; set; }
        [DataMember]
        public int Emp_Id { get; set; }
        [DataMember]
        public string Emp_Name { get; set; }
        [DataMember]
        public int WorkItem_Id { get; set; }
        /// <summary>
        /// WI_Date, ActualDeliveryDate and CommittedDelivery_Date are text, so their format and
        /// ordering depend on whatever fills them.
        /// </summary>
        [DataMember]
        public string WI_Date { get; set; }
        [DataMember]
        public string ActualDeliveryDate { get; set; }
        /// <summary>
        /// SC_Type is an int here, while TokenCatList holds SC_Type as a string, so values cannot
        /// be copied between them directly.
        /// </summary>
        [DataMember]
        public int SC_Type { get; set; }
        [DataMember]
        public int Module_Id { get; set; }
        [DataMember]
        public string Module_name { get; set; }
        [DataMember]
        public int Status { get; set; }
        [DataMember]
        public string Assigner_Remark { get; set; }
        [DataMember]
        public string WorkItem_Desc { get; set; }
        [DataMember]
        public string CommittedDelivery_Date { get; set; }
        [DataMember]
        public int Age { get; set; }
    }
}

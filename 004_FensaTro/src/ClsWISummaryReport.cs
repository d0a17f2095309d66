/*
 * Contracts for the work item summary report and its drill-down. A WISummaryReportFilter selects a
 * date range, customer, employee and sort order, and the report comes back as
 * WorkItemsSummaryReport rows of counts and effort figures. A WISummaryReportDrillDownFilter
 * narrows further by Module_Id, SCType_Id and StatusType and returns one
 * WorkItemsSummaryReportDrillDown row per work item.
 */
using System;
using System.Runtime.Serialization;

namespace FensaTro
{
    [DataContract]
    public class WISummaryReportFilter
    {
        /// <summary>
        /// FromDate and ToDate are strings, so their format must match whatever parses them, and
        /// this class does no checking.
        /// </summary>
        [DataMember]
        public string FromDate { get; set; }

        [DataMember]
        public string ToDate { get; set; }

        [DataMember]
        public int Customer_Id { get; set; }

        [DataMember]
        public int Emp_Id { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string HostName { get; set; }

        [DataMember]
        public string ReportName { get; set; }

        [DataMember]
        public int Type { get; set; }

        /// <summary>
        /// Sort_By is free text and Type is a plain int, and neither is limited to a set of values
        /// here.
        /// </summary>
        [DataMember]
        public string Sort_By { get; set; }

        [DataMember]
        public int Flag_DordezoPID { get; set; }
    }

    [DataContract]
    public class WorkItemsSummaryReport
    {
        /// <summary>
        /// Id and Remark label the row, and RefId with RefRemark carry a second reference. Whoever
        /// fills the row decides its grouping, not this class.
        /// </summary>
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string Remark { get; set; }
        [DataMember]
        public int Opening { get; set; }
        [DataMember]
        public int New { get; set; }
        [DataMember]
        public int Completed { get; set; }
        [DataMember]
        public int Closed { get; set; }
        [DataMember]
        public int Pending { get; set; }
        [DataMember]
        public int Average_New { get; set; }
        [DataMember]
        public int Average_Closed { get; set; }
        /// <summary>
        /// Four age counters, Age01 to Age04, whose bucket bounds are not defined in this class.
        /// </summary>
        [DataMember]
        public int Age01 { get; set; }
        [DataMember]
        public int Age02 { get; set; }
        [DataMember]
        public int Age03 { get; set; }
        [DataMember]
        public int Age04 { get; set; }
        [DataMember]
        public int RefId { get; set; }
        [DataMember]
        public string RefRemark { get; set; }
        [DataMember]
        public int TG { get; set; }
        [DataMember]
        public int Bug { get; set; }
        [DataMember]
        public int CR { get; set; }
        [DataMember]
        public int Upgrade { get; set; }
        [DataMember]
        public int Others { get; set; }
        [DataMember]
        public int Signed_Off { get; set; }
        [DataMember]
        public int Emp_Id { get; set; }
        [DataMember]
        public string Emp_Name { get; set; }
        [DataMember]
        public int Pending_Tokens { get; set; }
        /// <summary>
        /// Effort and timesheet figures are decimal while token counts are int, so fractional
        /// effort values are kept without rounding.
        /// </summary>
        [DataMember]
        public decimal Total_Efforts { get; set; }
        [DataMember]
        public decimal Not_Due_Efforts { get; set; }
        [DataMember]
        public decimal Over_Due_Efforts { get; set; }
        [DataMember]
        public int Total_Tokens { get; set; }
        [DataMember]
        public int Not_Due_Tokens { get; set; }
        [DataMember]
        public int Over_Due_Tokens { get; set; }
        [DataMember]
        public decimal Timesheet_Current { get; set; }
        [DataMember]
        public decimal Timesheet_Avg30Days { get; set; }

        [DataMember]
        public decimal ExcessTime_Last100Tokens { get; set; }
    }

    [DataContract]
    public class WISummaryReportDrillDownFilter
    {
        [DataMember]
        public string FromDate { get; set; }
        [DataMember]
        public string ToDate { get; set; }
        [DataMember]
        public int Customer_Id { get; set; }
        [DataMember]
        public int Emp_Id { get; set; }
        /// <summary>
        /// Module_Id and SCType_Id are strings in this filter but ints in
        /// WorkItemsSummaryReportDrillDown, so a caller passing a row's id back must convert it.
        /// </summary>
        [DataMember]
        public string Module_Id { get; set; }
        [DataMember]
        public string SCType_Id { get; set; }
        [DataMember]
        public string UserName { get; set; }
        [DataMember]
        public string HostName { get; set; }
        [DataMember]
        public string ReportName { get; set; }
        /// <summary>
        /// StatusType and Type are separate ints, and this filter gives no meaning to their values.
        /// </summary>
        [DataMember]
        public int StatusType { get; set; }
        [DataMember]
        public int Type { get; set; }
        [DataMember]
        public string Sort_By { get; set; }
    }

    [DataContract]
    public class WorkItemsSummaryReportDrillDown
    {
        /// <summary>
        /// UserName, HostName and ReportName repeat the filter fields of the same names on each
        /// row.
        /// </summary>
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
        [DataMember]
        public string WI_Date { get; set; }
        /// <summary>
        /// All dates in the row (WI_Date, ActualDeliveryDate and CommittedDelivery_Date) are
        /// strings, and Age is a separate int that nothing here computes from them.
        /// </summary>
        [DataMember]
        public string ActualDeliveryDate { get; set; }
        [DataMember]
        public int SCType_Id { get; set; }
        [DataMember]
        public string SC_Type { get; set; }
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

    [DataContract]
    public class WorkItemsLevelwiseSummary
    {
        [DataMember]
        public int Token_Count { get; set; }
        [DataMember]
        public string L1 { get; set; }
        [DataMember]
        public string L2 { get; set; }
        [DataMember]
        public string L3 { get; set; }
    }
}

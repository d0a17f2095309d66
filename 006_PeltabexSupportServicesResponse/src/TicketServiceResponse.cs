/*
 * Declares the ticket and work item report reply types. Each one adds a single FensaTro payload
 * property to the BaseResponse fields. Most payloads are lists, while the ticket details summary
 * is one object.
 */
using System.Collections.Generic;
using FensaTro;
using FensaTro.TicketMaster;


namespace PeltabexSupportServicesResponse
{
    /// <summary>
    /// With no access modifier this class is internal to its assembly, unlike the public response
    /// types that follow.
    /// </summary>
    class TicketServiceResponse
    {
    }

    #region Ticket Details
    public class MoueleListResponse : BaseResponse
    {
        public List<FensaTro.ModuleList> lstModule { get; set; }
    }

    public class TicketDetailsResponse : BaseResponse
    {
        public List<FensaTro.TicketDetails> lstTicketDetails { get; set; }
    }
    public class TicketDetailsSummaryResponse : BaseResponse
    {
        /// <summary>
        /// Holds a single summary object despite the lst prefix, so code reading this reply should
        /// not treat it as a collection.
        /// </summary>
        public FensaTro.TicketDetailsSummary lstTicketDetailsSummary { get; set; }
    }
    public class CustomerDetailsResponse : BaseResponse
    {
        public List<FensaTro.Customer> lstCustomerDetails { get; set; }
    }
    public class TokenSummaryResponse : BaseResponse
    {
        public List<FensaTro.TokenSummaryData> lstTokenSummaryDetails { get; set; }
    }

    public class EmailResponse : BaseResponse
    {
        public List<FensaTro.EmailAlertParameters> lstEmailAlertParameters { get; set; }
    }
    #endregion

    #region WorkItems Summary Report


    public class WorkItemsSummaryReportResponse : BaseResponse
    {

        public List<FensaTro.WorkItemsSummaryReport> lstWorkItemsSummaryReport { get; set; }

    }



    public class WorkItemsSummaryReportDrillDownResponse : BaseResponse
    {
        /// <summary>
        /// The drill-down reply and the drill-down detail reply are separate types with their own
        /// row models, so changing one row shape does not affect the other.
        /// </summary>
        public List<FensaTro.WorkItemsSummaryReportDrillDown> lstWorkItemsSummaryReportDrillDown { get; set; }
    }

    public class WorkItemsLevelwiseSummaryResponse : BaseResponse
    {
        public List<FensaTro.WorkItemsLevelwiseSummary> lstWorkItemsLevelwiseSummary { get; set; }
    }

    public class TimesheetSummaryResponse : BaseResponse
    {
        public List<FensaTro.TimeSheetData> lstTimesheetSummary { get; set; }
    }


    public class WorkItemsSummaryReportDrillDownDetResponse : BaseResponse
    {
        public List<FensaTro.WorkItemsSummaryReportDrillDownDet> lstWorkItemsSummaryReportDrillDownDet { get; set; }
    }

    #endregion
}

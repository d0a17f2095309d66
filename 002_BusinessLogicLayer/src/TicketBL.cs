/*
 * Wraps one TicketDL instance, created in the constructor, and passes ticket and token operations
 * to it. These cover module, customer and token lookups, saving tickets, comments, escalations and
 * sign-offs, and closing and deleting tokens. They also cover email alerts, work item reports,
 * timesheets, one-time-password sending and verification, and feedback. Each method forwards its
 * arguments to the data-layer method of the same name and returns its result unchanged, so no
 * checks, retries or call order are enforced here.
 */
using DataAccessLayer;
using FensaTro;
using System.Collections.Generic;

using System.Data;
using FensaTro.TicketMaster;

namespace BusinessLogicLayer
{
   public class TicketBL
    {
       /// <summary>
       /// Assigned only in the constructor, so all calls on one TicketBL share one TicketDL.
       /// </summary>
       private TicketDL objTicketDL;
       public TicketBL()
       {
           objTicketDL = new TicketDL();
       }

       /// <summary>
       /// The integer GUID parameter is passed on as it is, with no conversion or check made here,
       /// including for zero or negative values.
       /// </summary>
       public List<ModuleList> GetAllModuleList(int GUID)
       {
           return objTicketDL.GetAllModuleList(GUID);
       }

       public List<TicketDetails> GetTokenDetails_List(TicketBrowseFilter objFilter)
       {
           return objTicketDL.GetTokenDetails_List(objFilter);
       }

       public string SaveTicket(TicketDetails objFilter)
       {
           return objTicketDL.SaveTicket(objFilter);
       }

        /// <summary>
        /// Returns a list of lists of object, so callers depend on the data layer for the order and
        /// content of each inner list.
        /// </summary>
        public List<List<object>> GetTokenDetails_Single(TicketListSingleFilter objFilter)
       {
           return objTicketDL.GetTokenDetails_Single(objFilter);
       }

       public string SaveAllComments(AllCommentsData objFilter)
       {
           return objTicketDL.SaveAllComments(objFilter);
       }

       public string SaveEscalation(EscalationData objFilter)
       {
           return objTicketDL.SaveEscalation(objFilter);
       }

       public string SaveSignoff(SignoffData objFilter)
       {
           return objTicketDL.SaveSignoff(objFilter);
       }

       public List<Customer> GetCustomerDetails(int GUID)
       { 
           return objTicketDL.GetCustomerDetails(GUID);
       }

       public string DeleteToken(FilterData objFilter)
       {
           return objTicketDL.DeleteToken(objFilter);
       }

       public List<TokenSummaryData> GetTokenSummary(TokenSummaryFilter objFilter)
       {
           return objTicketDL.GetTokenSummary(objFilter);
       }

       public string CloseTicket(FilterData objFilter)
       {
           return objTicketDL.CloseTicket(objFilter);
       }

       /// <summary>
       /// Returns a raw DataTable rather than typed objects, so the column names come from the data
       /// layer.
       /// </summary>
       public DataTable EmailTokenAlert(EmailFilters objFilter)
       {
           return objTicketDL.EmailTokenAlert(objFilter);
       }

       /// <summary>
       /// Passes the three values separately instead of as a filter object and returns the data
       /// layer's int unchanged.
       /// </summary>
       public int TokenAlertUpdate(int ItemId, string Remark, string Username)
       {
           return objTicketDL.TokenAlertUpdate(ItemId, Remark, Username);
       }

       public List<List<object>> GetCP_GetMasters_Token(CP_MasterDataFilter objFilter)
       {
           return objTicketDL.GetCP_GetMasters_Token(objFilter);
       }

       public List<WorkItemsSummaryReport> GetWorkItems_SummaryReport_List(WISummaryReportFilter objFilter)
       {
           return objTicketDL.GetWorkItems_SummaryReport_List(objFilter);
       }

       public List<WorkItemsSummaryReport> GetWorkItems_SummaryReport_DrillDown_List(WISummaryReportDrillDownFilter objFilter)
       {
           return objTicketDL.GetWorkItems_SummaryReport_DrillDown_List(objFilter);
       }

       public List<TimeSheetData> GetTimesheet(TimeSheetFilter objFilter)
       {
           return objTicketDL.GetTimesheet(objFilter);
       }


       /// <summary>
       /// Unlike most save methods in this class, which return strings, this one returns the data
       /// layer's int.
       /// </summary>
       public int SaveTimeSheet(TimesheetList objFilter)
       {
           return objTicketDL.SaveTimeSheet(objFilter);
       }

       public string SendOTP(SendOTPFilter objFilter)
       { 
           return objTicketDL.SendOTP(objFilter);
       }

       public string VerifyOTP(VerifyOTPFilter objFilter)
       {
           return objTicketDL.VerifyOTP(objFilter);
       }

       public string SaveWorkItemFeedback(WorkItemFeedback objFilter)
       {
           return objTicketDL.SaveWorkItemFeedback(objFilter);
       }

       public List<WorkItemsLevelwiseSummary> WorkItems_Levelwise_Summary(WorkItemsLevelwiseSummaryFilter objFilter)
       {
           return objTicketDL.WorkItems_Levelwise_Summary(objFilter);
       }

    }
}

/*
 * Declares the WCF REST contract of the ticket service. It covers tickets (create, look up,
 * comment, escalate, sign off, close, delete), employee-portal login, logout, assignment and
 * progress, master lists for forms, OTP send and verify, work-item reports, timesheets and
 * feedback. Each POST receives one JSON string, objData, inside a wrapped body: Api.Post in the
 * tests builds it by serializing the filter and wrapping it as {"objData": "..."}. The few GETs
 * bind an int, or nothing, from the query. Replies are JSON, and the success replies the tests
 * read carry IsSuccess and ClientMessage.
 */
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using PeltabexSupportServicesResponse;

namespace PeltabexSupportServices
{
    /// <summary>
    /// Ticket, employee portal, report, timesheet, OTP and feedback operations of TicketService.
    /// </summary>
    [ServiceContract]
    public interface ITicketService
    {
        /// <summary>
        /// GUID is an int bound from the query string, so a value that is not an integer cannot
        /// bind to it.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "GetAllModuleList?GUID={GUID}", ResponseFormat = WebMessageFormat.Json)]
        MoueleListResponse GetAllModuleList(int GUID);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetTokenDetails_List", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        TicketDetailsResponse GetTokenDetails_List(string objData);

        /// <summary>
        /// As the tests use it, a posted WorkItem_Id of 0 creates a ticket. The reply's Data holds
        /// two '#'-separated parts, each ending in '-' and a number: the new WorkItem_Id, then its
        /// Token_No. Api.NewTicket splits these apart.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "SaveTicket", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        BaseResponse SaveTicket(string objData);

        /// <summary>
        /// The reply's lstTicketDetailsSummary nests the ticket's lstDocumentList,
        /// lstAssignmentDetails and lstProgressDetails. The tests call it with Mode 1 and a
        /// customer id, and with Mode 2 and Customer_Id 0.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetTokenDetails_Single", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        TicketDetailsSummaryResponse GetTokenDetails_Single(string objData);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "SaveAllComments", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        BaseResponse SaveAllComments(string objData);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "SaveEscalation", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        BaseResponse SaveEscalation(string objData);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "SaveSignoff", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        BaseResponse SaveSignoff(string objData);

        [OperationContract]
        [WebGet(UriTemplate = "GetCustomerDetails?GUID={GUID}", ResponseFormat = WebMessageFormat.Json)]
        CustomerDetailsResponse GetCustomerDetails(int GUID);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "DeleteToken", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        BaseResponse DeleteToken(string objData);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetTokenSummary", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        TokenSummaryResponse GetTokenSummary(string objData);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "CloseTicket", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        BaseResponse CloseTicket(string objData);

        /// <summary>
        /// Per the tests, the right password returns the employee in lstLoginDetails and adds a
        /// Login_Log row holding the caller's IP address. A wrong password gives IsSuccess false
        /// and the message "Invalid username or password.".
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "EP_Login", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        LoginDetailsResponse EP_Login(string objData);

        /// <summary>
        /// Per the tests, logging out ends the open login. A second logout with none open gives
        /// IsSuccess false and the message "Fail".
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "EP_LogOut", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        BaseResponse EP_LogOut(string objData);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetContactDetails", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        ContactBrowseListResponse GetContactDetails(string objData);

        /// <summary>
        /// Takes no arguments and returns the full remark list. The tests expect its first
        /// Description to be the first seeded remark.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "GetRemarkList", ResponseFormat = WebMessageFormat.Json)]
        ReamrkDetailsResponse GetRemarkList();

        /// <summary>
        /// The filter can hold Assigned_To, Customer_Id and TicketNo together with PageIndex and
        /// PageSize. With PageSize 0 the tests expect every matching row, with a TotalRecordCount
        /// equal to the row count. A ticket number under the wrong customer matches nothing.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetEPTicketDetails", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        EPTicketDetailsResponse GetEPTicketDetails(string objData);

        /// <summary>
        /// Per the tests, an unknown WorkItem_Id answers "Ticket not found." and writes no alert
        /// row. Status 30 shows as In Progress. Status 80 shows as Resolved, takes the ticket out
        /// of the assignee's pending count, adds one to today's closed count and records an alert
        /// with process 7.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "Save_EP_WorkItem_Progress", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        BaseResponse Save_EP_WorkItem_Progress(string objData);

        /// <summary>
        /// Per the tests, the ticket shows as Assigned in the employee's list and in the ticket's
        /// assignment details. The employee's Pending_Tokens rises by one, an alert with process 6
        /// is recorded and a mail is sent. An unknown ticket fails.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "Save_EP_WorkItem_Assignment", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        BaseResponse Save_EP_WorkItem_Assignment(string objData);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "EP_GetTokenSummary", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        Ep_TokenSummaryResponse EP_GetTokenSummary(string objData);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "EP_GetEmployeeDetails", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        EP_EmployeeDetailsResponse EP_GetEmployeeDetails(string objData);

        /// <summary>
        /// Returns one lstMasterTokenDetails object holding eleven lists for the ticket form:
        /// customers, PIDs, contacts, modules, progress statuses, employees, reporting modes,
        /// priorities, token types, token categories and reasons. GetMasters_TokenBrowse, below,
        /// returns a smaller set for browsing.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetMasters_Token", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        MasterTokenDetailsSummaryResponse GetMasters_Token(string objData);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetMasters_TokenBrowse", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        MasterTokenBrowseDetailsSummaryResponse GetMasters_TokenBrowse(string objData);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetCP_GetMasters_Token", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        CP_GetMasters_TokenSummaryResponse GetCP_GetMasters_Token(string objData);

        /// <summary>
        /// SendOTP and VerifyOTP both answer only with BaseResponse, so the outcome of a
        /// verification is carried by IsSuccess and ClientMessage alone.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "SendOTP", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        BaseResponse SendOTP(string objData);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "VerifyOTP", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        BaseResponse VerifyOTP(string objData);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "WorkItems_SummaryReport", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        WorkItemsSummaryReportResponse WorkItems_SummaryReport(string objData);

        /// <summary>
        /// The drill-down returns the same WorkItemsSummaryReportResponse as the summary report, so
        /// a client reads both with one shape. The filter in objData decides which rows come back.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "WorkItems_SummaryReport_DrillDown", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        WorkItemsSummaryReportResponse WorkItems_SummaryReport_DrillDown(string objData);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "WorkItems_Levelwise_Summary", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        WorkItemsLevelwiseSummaryResponse WorkItems_Levelwise_Summary(string objData);

        /// <summary>
        /// GetTimesheet reads entries through TimesheetSummaryResponse. SaveTimeSheet, below,
        /// writes them and reports only success and a message.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetTimesheet", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        TimesheetSummaryResponse GetTimesheet(string objData);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "SaveTimeSheet", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        BaseResponse SaveTimeSheet(string objData);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "SaveWorkItemFeedback", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        BaseResponse SaveWorkItemFeedback(string objData);
    }
}

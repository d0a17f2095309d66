/*
 * Runs ticket, comment, escalation, sign-off, timesheet, OTP, feedback and report operations as
 * named stored procedures, all through the one SqlHelper that the constructor creates. Each method
 * builds a parameter dictionary from its arguments, keyed by the procedure's parameter names, and
 * then makes one helper call. GetSingleDataList returns typed row lists, GetMultipleDataList fills
 * several result sets, GetSingleResultSet returns a DataTable, and ExecuteStoredProcedure performs
 * writes. Write methods that need values back list those parameter names and read them from the
 * dictionary after the call. Most of them join the helper's integer result and those values into a
 * '#'-separated string, or return an empty string when the result is not positive.
 */
using System;
using System.Collections.Generic;
using FensaTro;
using System.Data.SqlClient;
using System.Data;
using FensaTro.TicketMaster;

namespace DataAccessLayer
{
    public class TicketDL
    {
        /// <summary>
        /// Created once per instance and used by every method, so all calls on one TicketDL go
        /// through the same helper.
        /// </summary>
        private SqlHelper objSqlHelper;

        /// <summary>
        /// Holds the result of the most recent GetTokenDetails_Single or GetCP_GetMasters_Token
        /// call; each of those calls assigns a new list here before filling it, so it never carries
        /// rows from an earlier call.
        /// </summary>
        List<List<object>> lst;
        public TicketDL()
        {
            objSqlHelper = new SqlHelper();
        }

        /// <summary>
        /// Passes the caller's GUID as the only parameter and returns the rows mapped to
        /// ModuleList.
        /// </summary>
        public List<ModuleList> GetAllModuleList(int GUID)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("@GUID", GUID);
            return objSqlHelper.GetSingleDataList<ModuleList>("SP_CP_GetModules", ref param);

        }

        /// <summary>
        /// Passes the filter's fields unchanged, including PageIndex and PageSize, so any paging or
        /// date narrowing happens inside the procedure.
        /// </summary>
        public List<TicketDetails> GetTokenDetails_List(TicketBrowseFilter objFilter)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("@GUID", objFilter.Guid);
            param.Add("@Module_Id", objFilter.Module_Id);
            param.Add("@From_Date", objFilter.FromDate);
            param.Add("@To_Date", objFilter.ToDate);
            param.Add("@WorkItem_Id", objFilter.WorkItem_Id);
            param.Add("@Status", objFilter.Status);
            param.Add("@Description", objFilter.Description);
            param.Add("@PageIndex", objFilter.PageIndex);
            param.Add("@PageSize", objFilter.PageSize);
            return objSqlHelper.GetSingleDataList<TicketDetails>("SP_CP_GetTokenDetails_List", ref param);

        }

        /// <summary>
        /// Inserts or updates a ticket and returns "result#WorkItem_Id#Token_No". For example, a
        /// helper result of 1 with 57 and T9 left in the parameters gives "1#57#T9"; a result of 0
        /// or less gives "".
        /// </summary>
        public string SaveTicket(TicketDetails objFilter)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("@Customer_Id", objFilter.Customer_Id);
            param.Add("@WorkItem_Id", objFilter.WorkItem_Id);
            param.Add("@Token_No", objFilter.Token_No);
            param.Add("@Date", objFilter.WI_date);
            param.Add("@Module_Id", objFilter.Module_Id);
            param.Add("@Version", objFilter.Version);
            param.Add("@Description", objFilter.WorkItem_Desc);
            param.Add("@Contact_Id", objFilter.Contact_Id);
            param.Add("@User_Name", objFilter.User_Name);
            param.Add("@Reported_By", objFilter.Reported_By);
            param.Add("@PID", objFilter.PID);



            param.Add("@Employee_Id", objFilter.Employee_Id);
            param.Add("@How_Reported", objFilter.How_Reported);
            param.Add("@Priority_Id", objFilter.Priority_Id);
            param.Add("@SCType_Id", objFilter.SCType_Id);
            param.Add("@Efforts_Assigned", objFilter.Efforts_Assigned);
            param.Add("@Target_Date ", objFilter.Target_Date);



            // The names in strprmKey are the parameters whose values are read back after the call,
            // paired by position with the sizes in intprmKey.
            List<String> strprmKey = new List<String>();
            List<Int32> intprmKey = new List<Int32>();
            strprmKey.Add("@WorkItem_Id");
            strprmKey.Add("@Token_No");
            // One size entry for each of the two read-back names, in the same order.
            intprmKey.Add(2000); intprmKey.Add(2000);
            int strresult = 0;
            // param is passed by ref, so the values the procedure leaves for the listed names are
            // read back from this dictionary below.
            strresult = objSqlHelper.ExecuteStoredProcedure("SP_CP_Token_InsertUpdate", ref param, strprmKey, intprmKey);
            string Response = "";
            if (strresult > 0)
            {
                // The work item id is converted to int, so a numeric string such as "57" becomes
                // 57 and a null value becomes 0; the token number is concatenated as it is.
                Response = strresult + "#" + Convert.ToInt32(param["@WorkItem_Id"]) + "#" + param["@Token_No"];

            }
            return Response;

        }

        /// <summary>
        /// Fetches one ticket with all its related data as eight result-set lists, in this fixed
        /// order: ticket, comments, sign-offs, escalation map, escalation details, documents,
        /// progress, assignments.
        /// </summary>
        public List<List<object>> GetTokenDetails_Single(TicketListSingleFilter objFilter)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("@WorkItem_Id", objFilter.WorkItem_Id);
            param.Add("@Customer_Id", objFilter.Customer_Id);
            param.Add("@UserName", objFilter.UserName);
            param.Add("@Mode", objFilter.Mode);

            // Replaces the shared field so this call fills a fresh outer list.
            lst = new List<List<Object>>();
            List<object> objticketlist = new List<object>();
            List<object> objcommentlist = new List<object>();
            List<object> objsigoffList = new List<object>();
            List<object> objEscalateList = new List<object>();
            List<object> objescalateDetailList = new List<object>();
            List<object> objDocuments = new List<object>();
            List<object> objProgressDetails = new List<object>();
            List<object> objAssignmentList = new List<object>();

            // Each inner list is seeded with one instance of its row type before the call. Its
            // position in the outer list decides which result set is paired with which type.
            objticketlist.Add(new TicketDetails());
            objcommentlist.Add(new CommentDetails());
            objsigoffList.Add(new SignOFFDetails());
            objEscalateList.Add(new EscalationMap());
            objescalateDetailList.Add(new EscalationDetails());
            objDocuments.Add(new FensaTro.DocumentManagement.Document());
            objProgressDetails.Add(new ProgressDetails());
            objAssignmentList.Add(new AssignMentDetails());

            // The order of these Add calls fixes the index callers read, so reordering them shifts
            // every later list, for example moving documents away from index 5.
            lst.Add(objticketlist);
            lst.Add(objcommentlist);
            lst.Add(objsigoffList);
            lst.Add(objEscalateList);
            lst.Add(objescalateDetailList);
            lst.Add(objDocuments);
            lst.Add(objProgressDetails);
            lst.Add(objAssignmentList);

            // The outer list is passed by ref and filled in place; the same reference is then
            // returned.
            objSqlHelper.GetMultipleDataList(ref lst, "SP_CP_GetTokenDetails_Single", ref param);
            return lst;
        }

        public string SaveAllComments(AllCommentsData objFilter)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("@WorkItem_Id", objFilter.WorkItem_Id);
            param.Add("@Customer_Id", objFilter.Customer_Id);
            param.Add("@UserName", objFilter.UserName);
            param.Add("@Remark", objFilter.Remark);
            // Comment_Id starts at 0 and is one of the two values read back after the call.
            param.Add("@Comment_Id", 0);
            param.Add("@EmailID", objFilter.EmailID == null ? "" : objFilter.EmailID);



            // Both EmailID and Comment_Id are read back, each with size 2000.
            List<String> strprmKey = new List<String>();
            List<Int32> intprmKey = new List<Int32>();
            strprmKey.Add("@EmailID");
            strprmKey.Add("@Comment_Id");
            intprmKey.Add(2000); intprmKey.Add(2000);
            int strresult = 0;
            strresult = objSqlHelper.ExecuteStoredProcedure("SP_CP_Token_Comment", ref param, strprmKey, intprmKey);
            string Response = "";
            if (strresult > 0)
            {
                Response = strresult + "#" + param["@Comment_Id"] + "#" + param["@EmailID"];

            }
            return Response;
        }


        /// <summary>
        /// Escalates a work item to the given level and returns "result#SRNO", or "" when the
        /// result is not positive.
        /// </summary>
        public string SaveEscalation(EscalationData objFilter)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("@WorkItem_Id", objFilter.WorkItem_Id);
            param.Add("@Customer_Id", objFilter.Customer_Id);
            param.Add("@UserName", objFilter.UserName);
            param.Add("@Remark", objFilter.Remark);

            param.Add("@Level_Id", objFilter.Level_Id);
            // SRNO is sent as 0 and read back after the call, sized 2000.
            param.Add("@SRNO", 0);

            List<String> strprmKey = new List<String>();
            List<Int32> intprmKey = new List<Int32>();
            strprmKey.Add("@SRNO");
            intprmKey.Add(2000);
            int strresult = 0;
            strresult = objSqlHelper.ExecuteStoredProcedure("SP_CP_Token_Escalate", ref param, strprmKey, intprmKey);
            string Response = "";
            if (strresult > 0)
            {
                Response = strresult + "#" + param["@SRNO"];

            }
            return Response;
        }

        /// <summary>
        /// Records a sign-off with a new status and returns "result#Email_Id#Prpgress_Id" when the
        /// helper result is positive, otherwise "".
        /// </summary>
        public string SaveSignoff(SignoffData objFilter)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("@WorkItem_Id", objFilter.WorkItem_Id);
            param.Add("@Customer_Id", objFilter.Customer_Id);
            param.Add("@UserName", objFilter.UserName);
            param.Add("@Remark", objFilter.Remark);

            param.Add("@New_Status_Id", objFilter.New_Status_Id);
            param.Add("@Email_Id", objFilter.Email_Id == null ? "" : objFilter.Email_Id);
            // The progress id starts at 0 and is read back under this exact key, so the key here
            // and in the response line below must stay identical.
            param.Add("@Prpgress_Id", 0);

            List<String> strprmKey = new List<String>();
            List<Int32> intprmKey = new List<Int32>();
            strprmKey.Add("@Email_Id");
            strprmKey.Add("@Prpgress_Id");
            intprmKey.Add(2000);
            int strresult = 0;
            strresult = objSqlHelper.ExecuteStoredProcedure("SP_CP_Token_SignOff", ref param, strprmKey, intprmKey);
            string Response = "";
            if (strresult > 0)
	        {
		         Response = strresult + "#" + param["@Email_Id"] + "#" + param["@Prpgress_Id"];
	        } 
            return Response;
        }

        /// <summary>
        /// Passes the GUID as the only parameter and returns the rows mapped to Customer.
        /// </summary>
        public List<Customer> GetCustomerDetails(int GUID)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("@GUID", GUID);
            return objSqlHelper.GetSingleDataList<Customer>("SP_CP_GetCustomerDetails", ref param);

        }


        /// <summary>
        /// Deletes a token with a remark and returns "result#Email_Id", or "" when the result is
        /// not positive. A null Email_Id is sent as "".
        /// </summary>
        public string DeleteToken(FilterData objFilter)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("@WorkItem_Id", objFilter.WorkItem_Id);
            param.Add("@Customer_Id", objFilter.Customer_Id);
            param.Add("@UserName", objFilter.UserName);
            param.Add("@Remark", objFilter.Remark);
            param.Add("@Email_Id", objFilter.Email_Id == null ? "" : objFilter.Email_Id);

            List<String> strprmKey = new List<String>();
            List<Int32> intprmKey = new List<Int32>();
            strprmKey.Add("@Email_Id");
            intprmKey.Add(2000);
            int strresult = 0;
            strresult = objSqlHelper.ExecuteStoredProcedure("SP_CP_Token_Delete", ref param, strprmKey, intprmKey);
            string Response = "";
            if (strresult > 0)
            {
                Response = strresult + "#" + param["@Email_Id"];

            }
            return Response;
        }

        /// <summary>
        /// Returns summary rows for one customer and user; only these two filter fields are sent.
        /// </summary>
        public List<TokenSummaryData> GetTokenSummary(TokenSummaryFilter objFilter)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("@Customer_Id", objFilter.Customer_Id);
            param.Add("@UserName", objFilter.UserName);

            return objSqlHelper.GetSingleDataList<TokenSummaryData>("SP_CP_GetTokenSummary", ref param);

        }

        /// <summary>
        /// Closes or reopens a ticket with the same parameter set. OpenCloseStatus 0 selects the
        /// close procedure, and any other value, for example 1 or -1, selects the reopen procedure.
        /// </summary>
        public string CloseTicket(FilterData objFilter)
        {

            string Proc = "";
            if (objFilter.OpenCloseStatus == 0)
            {
                Proc = "SP_CP_Token_Close";
            }
            else
            {
                Proc = "SP_CP_Token_ReOpen";
            }
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("@WorkItem_Id", objFilter.WorkItem_Id);
            param.Add("@Customer_Id", objFilter.Customer_Id);
            param.Add("@UserName", objFilter.UserName);
            // A null Remark or Email_Id is sent as "", so neither is passed as null.
            param.Add("@Remark", objFilter.Remark == null ? "" : objFilter.Remark);
            param.Add("@Email_Id", objFilter.Email_Id == null ? "" : objFilter.Email_Id);

            List<String> strprmKey = new List<String>();
            List<Int32> intprmKey = new List<Int32>();
            strprmKey.Add("@Email_Id");
            intprmKey.Add(2000);
            int strresult = 0;
            // The procedure name chosen above is the only difference between closing and
            // reopening; Email_Id is read back in both cases.
            strresult = objSqlHelper.ExecuteStoredProcedure(Proc, ref param, strprmKey, intprmKey);
            string Response = "";
            if (strresult > 0)
            {
                Response = strresult + "#" + param["@Email_Id"];

            }
            return Response;
        }

        /// <summary>
        /// Starts a token alert and returns its rows as a DataTable. Unlike the write methods,
        /// param goes in without ref and nothing is read back from it.
        /// </summary>
        public DataTable EmailTokenAlert(EmailFilters objFilter)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("@WorkItem_Id", objFilter.WorkItem_Id);
            param.Add("@Process_Id", objFilter.Process_Id);
            param.Add("@Ref_Id", objFilter.Ref_Id);
            param.Add("@Email_From", objFilter.Email_From);
            param.Add("@UserName ", objFilter.UserName);

            return objSqlHelper.GetSingleResultSet("SP_CP_TokenAlert_Init", param);
        }

        /// <summary>
        /// Updates one alert item with a remark and returns the helper's integer result directly,
        /// without turning it into a string.
        /// </summary>
        public int TokenAlertUpdate(int ItemId, string Remark, string Username)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("@Item_Id", ItemId);
            param.Add("@Remark", Remark);
            param.Add("@UserName", Username);

            // Passing null for the read-back names means no values are taken from param after the
            // call.
            return objSqlHelper.ExecuteStoredProcedure("SP_CP_TokenAlert_Update", ref param, null);
        }

        /// <summary>
        /// Loads the master data for a token form as two result-set lists: modules at index 0 and
        /// contacts at index 1.
        /// </summary>
        public List<List<Object>> GetCP_GetMasters_Token(CP_MasterDataFilter objFilter)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("@WorkItem_Id", objFilter.WorkItem_Id);
            param.Add("@Customer_Id", objFilter.Customer_Id);
            // This method also replaces the shared field, so calling it after
            // GetTokenDetails_Single leaves the field holding these two lists instead.
            lst = new List<List<Object>>();
            List<object> objModulelist = new List<object>();
            List<object> objcontactlist = new List<object>();


            objModulelist.Add(new ModuleDataList());
            objcontactlist.Add(new ContactList());


            lst.Add(objModulelist);
            lst.Add(objcontactlist);


            // The outer list is filled in place and returned, as in GetTokenDetails_Single.
            objSqlHelper.GetMultipleDataList(ref lst, "SP_CP_GetMasters_Token", ref param);
            return lst;
        }

        /// <summary>
        /// Passes the report filter through unchanged, including Sort_By and Flag_DordezoPID, and
        /// returns the rows as WorkItemsSummaryReport.
        /// </summary>
        public List<WorkItemsSummaryReport> GetWorkItems_SummaryReport_List(WISummaryReportFilter objFilter)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("@FromDate", objFilter.FromDate);
            param.Add("@ToDate", objFilter.ToDate);
            param.Add("@Customer_Id", objFilter.Customer_Id);
            param.Add("@Emp_Id", objFilter.Emp_Id);
            param.Add("@UserName", objFilter.UserName);
            param.Add("@HostName", objFilter.HostName);
            param.Add("@ReportName", objFilter.ReportName);
            param.Add("@Type", objFilter.Type);
            param.Add("@Sort_By", objFilter.Sort_By);
            param.Add("@Flag_DordezoPID", objFilter.Flag_DordezoPID);

            return objSqlHelper.GetSingleDataList<WorkItemsSummaryReport>("SP_WEB_WorkItems_SummaryReport", ref param);
        }


        /// <summary>
        /// Drill-down version of the summary report that adds Module_Id, SCType_Id and StatusType
        /// and leaves out Sort_By. It returns the same row type as the summary report.
        /// </summary>
        public List<WorkItemsSummaryReport> GetWorkItems_SummaryReport_DrillDown_List(WISummaryReportDrillDownFilter objFilter)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("@FromDate", objFilter.FromDate);
            param.Add("@ToDate", objFilter.ToDate);
            param.Add("@Customer_Id", objFilter.Customer_Id);
            param.Add("@Emp_Id", objFilter.Emp_Id);
            param.Add("@Module_Id", objFilter.Module_Id);
            param.Add("@SCType_Id", objFilter.SCType_Id);
            param.Add("@UserName", objFilter.UserName);
            param.Add("@HostName", objFilter.HostName);
            param.Add("@ReportName", objFilter.ReportName);
            param.Add("@StatusType", objFilter.StatusType);
            param.Add("@Type", objFilter.Type);

            return objSqlHelper.GetSingleDataList<WorkItemsSummaryReport>("SP_WEB_WorkItems_SummaryReport_DrillDown", ref param);
        }

        /// <summary>
        /// Returns the timesheet rows for one employee and date, narrowed by customer, module and
        /// the IS_GENERAL flag.
        /// </summary>
        public List<TimeSheetData>  GetTimesheet(TimeSheetFilter objFilter)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("@Employee_Id", objFilter.Employee_Id);
            param.Add("@Date", objFilter.Date);
            param.Add("@Customer_ID", objFilter.Customer_ID);
            param.Add("@Module_ID", objFilter.Module_Id);
            param.Add("@IS_GENERAL ", objFilter.IS_GENERAL);
            return objSqlHelper.GetSingleDataList<TimeSheetData>("SP_EP_GetTimesheet", ref param);
        }

        public int SaveTimeSheet(TimesheetList objFilter)
        {
            ListToDataTable lstTodatatable = new ListToDataTable();
            // The TimeSheet type parameter sets the row type used for the conversion, so the table
            // takes its shape from that type.
            DataTable objData = lstTodatatable.ToDataTable<TimeSheet>(objFilter.lstTimesheet);

            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("@TimeSheet", objData);
            List<String> strprmKey = new List<String>();
            List<Int32> intprmKey = new List<Int32>();
            // The read-back name list is empty, so nothing is read from param; the helper's
            // integer result is returned as it is.
            return objSqlHelper.ExecuteStoredProcedure("SP_EP_TimeSheet_Save", ref param, strprmKey);
        }

        /// <summary>
        /// Asks the procedure to send an OTP and returns the positive helper result as text, for
        /// example "1", or "" otherwise.
        /// </summary>
        public string SendOTP(SendOTPFilter objFilter)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("@Customer_Id", objFilter.Customer_Id);
            param.Add("@GUID", objFilter.GUID);

            int strresult = 0;
            strresult = objSqlHelper.ExecuteStoredProcedure("SP_SendOTP", ref param, null);
            string Response = "";
            if (strresult > 0)
            {                
                Response = strresult.ToString();
            }
            return Response;
        }


        public string VerifyOTP(VerifyOTPFilter objFilter)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("@Customer_Id", objFilter.Customer_Id);
            // A null OTP is sent as "", so a check with only one of the two codes still passes
            // both parameters.
            param.Add("@Email_OTP", objFilter.Email_OTP == null ? "" : objFilter.Email_OTP);
            param.Add("@Mobile_OTP", objFilter.Mobile_OTP == null ? "" : objFilter.Mobile_OTP);
            param.Add("@Message", string.Empty);
            List<string> strprmKey = new List<string>();
            List<int> intprmKey = new List<int>();
            strprmKey.Add("@Message");
            intprmKey.Add(2000);

            int strresult = 0;
            strresult = objSqlHelper.ExecuteStoredProcedure("SP_VerifyOTP", ref param, strprmKey, intprmKey);
            // @Message starts as an empty string, and whatever value is there after the call is
            // returned through ToString.
            return param["@Message"].ToString();
        }

        public string SaveWorkItemFeedback(WorkItemFeedback objFilter)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("@Feedback_Id", objFilter.Feedback_Id);
            param.Add("@WorkItem_Id", objFilter.WorkItem_Id);
            param.Add("@Rating", objFilter.Rating);
            param.Add("@Comment",objFilter.Comment == null ? "" : objFilter.Comment);
            param.Add("@UserName",objFilter.UserName == null ? "" : objFilter.UserName);

            List<String> strprmKey = new List<String>();
            List<Int32> intprmKey = new List<Int32>();
            // Only @Feedback_Id is read back, and intprmKey stays empty, so no size is given for
            // it.
            strprmKey.Add("@Feedback_Id");

            int strresult = 0;
            strresult = objSqlHelper.ExecuteStoredProcedure("SP_WorkItem_Feedback_InsertUpdate", ref param, strprmKey, intprmKey);
            string Response = "";
            if (strresult > 0)
            {
                // The feedback id is converted to int before it is joined, so a null value becomes
                // 0.
                Response = strresult + "#" + Convert.ToInt32(param["@Feedback_Id"]);             
            }
            return Response;
        }

        /// <summary>
        /// Calls a different report procedure from GetWorkItems_SummaryReport_List. It takes the
        /// drill-down filter but sends its Module_Id, SCType_Id and Sort_By, not StatusType.
        /// </summary>
        public List<WorkItemsSummaryReport> GetWorkItems_SummaryReport(WISummaryReportDrillDownFilter objFilter)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("@FromDate", objFilter.FromDate);
            param.Add("@ToDate", objFilter.ToDate);
            param.Add("@Customer_Id", objFilter.Customer_Id);
            param.Add("@Emp_Id", objFilter.Emp_Id);
            param.Add("@Module_Id", objFilter.Module_Id);
            param.Add("@SCType_Id", objFilter.SCType_Id);
            param.Add("@UserName", objFilter.UserName);
            param.Add("@HostName", objFilter.HostName);
            param.Add("@ReportName", objFilter.ReportName);
            param.Add("@Type", objFilter.Type);
            param.Add("@Sort_By", objFilter.Sort_By);

            return objSqlHelper.GetSingleDataList<WorkItemsSummaryReport>("SP_WorkItems_SummaryReport", ref param);
        }

        /// <summary>
        /// Sends only the date range and returns rows summarised by level.
        /// </summary>
        public List<WorkItemsLevelwiseSummary> WorkItems_Levelwise_Summary(WorkItemsLevelwiseSummaryFilter objFilter)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("@FromDate", objFilter.FromDate);
            param.Add("@ToDate", objFilter.ToDate);
                      
            return objSqlHelper.GetSingleDataList<WorkItemsLevelwiseSummary>("SP_WEB_WorkItems_Levelwise_summary", ref param);
        }
    }
}

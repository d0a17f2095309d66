/*
 * Serves employee-facing screens through stored procedures: login and logout, contact, ticket and
 * summary lookups, work item progress and assignment saves, and master lists for ticket screens.
 * Every method fills a parameter dictionary and calls the shared SqlHelper. Lookups map a single
 * result set into a typed list. The two saves read output parameters back from the dictionary
 * after the call and pack them into '#'-separated strings. The two master methods fill a list of
 * lists from several result sets.
 */
using FensaTro;
using System;
using System.Collections.Generic;
using FensaTro.TicketMaster;

namespace DataAccessLayer
{
    public class EPSevicesDL
    {
        SqlHelper objSqlHelper;
        /// <summary>
        /// Outer list built by the two master methods. Each call replaces it with a fresh list
        /// before filling and returning it.
        /// </summary>
        List<List<object>> lst;

        public EPSevicesDL()
        {
            objSqlHelper = new SqlHelper();
        }

        public List<FensaTro.LoginDetails> EP_Login(FensaTro.Employee.LoginFilter objFilter)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("@Login_Name", objFilter.Login_Name);
            dic.Add("@Password", objFilter.Password);
            dic.Add("@IPAddress", objFilter.IPAddress);
            dic.Add("@MachineName", objFilter.MachineName);
            // Null browser and operating system strings become empty strings, so these parameters
            // are never null.
            dic.Add("@Browser", objFilter.Browser == null ? "" : objFilter.Browser);
            dic.Add("@OperatingSystem", objFilter.OperatingSystem == null ? "" : objFilter.OperatingSystem);
            dic.Add("@Employee_Id", 0);
            List<string> lstOut = new List<string>();
            List<int> lstTypes = new List<int>();
            lstOut.Add("@Employee_Id");
            lstTypes.Add(2000);
            return objSqlHelper.GetSingleDataList<FensaTro.LoginDetails>("SP_EP_Login", ref dic);
        }

        public int EP_LogOut(FensaTro.Employee.LoginFilter objFilter)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("@Login_Name", objFilter.Login_Name);
            dic.Add("@IPAddress", objFilter.IPAddress);
            dic.Add("@MachineName", objFilter.MachineName);
            dic.Add("@Browser", objFilter.Browser == null ? "" : objFilter.Browser);
            dic.Add("@OperatingSystem", objFilter.OperatingSystem == null ? "" : objFilter.OperatingSystem);
            // Passes null for both output lists because logout reads nothing back. The returned
            // integer comes straight from the helper.
            return objSqlHelper.ExecuteStoredProcedure("SP_EP_LogOut", ref dic, null, null);
        }

        public List<FensaTro.Employee.ContactBrowse> GetContactDetails(FensaTro.Employee.LoginFilter objFilter)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("@Employee_Id", objFilter.Employee_Id);
            return objSqlHelper.GetSingleDataList<FensaTro.Employee.ContactBrowse>("SP_EP_Contact_Browse", ref dic);
        }

        //to get ticket details
        public List<FensaTro.Employee.EPTicketDetails> GetEPTicketDetails(FensaTro.Employee.TicketDetailsFilter objFilter)
        {
            // Sends the date range, ticket number, status, description and assignment fields along
            // with PageIndex and PageSize, so paging is done by SP_EP_GetTokenDetails_List and not
            // in this code.
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("@Customer_Id", objFilter.Customer_Id);
            dic.Add("@Module_Id", objFilter.Module_Id);
            dic.Add("@From_Date", objFilter.FromDate);
            dic.Add("@To_Date", objFilter.ToDate);
            dic.Add("@TicketNo", objFilter.TicketNo);
            dic.Add("@Status", objFilter.Status);
            dic.Add("@Description", objFilter.Description);
            dic.Add("@Assigned_To", objFilter.Assigned_To);
            dic.Add("@Flag_DordezoPID", objFilter.Flag_DordezoPID);
            dic.Add("@PageIndex", objFilter.PageIndex);
            dic.Add("@PageSize", objFilter.PageSize);
            return objSqlHelper.GetSingleDataList<FensaTro.Employee.EPTicketDetails>("SP_EP_GetTokenDetails_List", ref dic);
        }

        //insert work item progress
        public string Save_EP_WorkItem_Progress(FensaTro.Employee.WorkItem_ProgressFilter objFilter)
        {
            // Sends the progress details with @Progress_ID preset to 0 and @Message preset to
            // empty. Both are then read back as outputs after the call.
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("@WorkItem_Id", objFilter.WorkItem_Id);
            dic.Add("@Progress_Date", objFilter.Progress_Date);
            dic.Add("@SCType_ID ", objFilter.SCType_ID);
            dic.Add("@Version", objFilter.Version);
            dic.Add("@WorkItem_Status_Id", objFilter.WorkItem_Status_Id);
            dic.Add("@Remark", objFilter.Remark);
            dic.Add("@User_Name", objFilter.User_Name);
            dic.Add("@Progress_ID", 0);
            dic.Add("@Message", string.Empty);
            List<string> lstOut = new List<string>();
            List<int> lstTypes = new List<int>();
            // Output names and their type codes pair by position, so both lists must keep the same
            // order and length.
            lstOut.Add("@Progress_ID");
            lstOut.Add("@Message");
            lstTypes.Add(2000);
            lstTypes.Add(2000);
            int i = 0;
            i = objSqlHelper.ExecuteStoredProcedure("SP_EP_WorkItem_Progress_InsertUpdate", ref dic, lstOut, lstTypes);
            // The string is built whatever i is. For example, a return of 1 with id 12 and message
            // "saved" gives "1#12#saved". Convert.ToInt32 turns a null id into 0.
            string result = i + "#" + Convert.ToInt32(dic["@Progress_ID"]) + "#" + dic["@Message"];
            return result;
        }

        //save work assignment
        public string Save_EP_WorkItem_Assignment(FensaTro.Employee.WorkItem_AssignmentFilter objFilter)
        {
            // @WIAssignment_Id starts at 0 and is the only output. Its value after the call
            // becomes the id part of the result.
            Dictionary<string, object> dic = new Dictionary<string, object>();

            dic.Add("@WIAssignment_Id", 0);
            dic.Add("@WorkItem_Id", objFilter.WorkItem_Id);
            dic.Add("@Assign_to", objFilter.Assign_to);
            dic.Add("@Assign_In_Date", objFilter.Assign_In_Date);
            dic.Add("@Assigner_Remark", objFilter.Assigner_Remark);
            dic.Add("@User_Name", objFilter.User_Name);
            dic.Add("@Reason_Id", objFilter.Reason_Id);

            List<string> lstOut = new List<string>();
            List<int> lstTypes = new List<int>();
            lstOut.Add("@WIAssignment_Id");
            lstTypes.Add(2000);

            int i = 0;
            i = objSqlHelper.ExecuteStoredProcedure("SP_EP_WorkItem_Assignment_InsertUpdate", ref dic, lstOut, lstTypes);

            string status = "";
            if (i > 0)
            {
                // For example, a return of 1 with id 8 gives "1#8". A return of 0 or less gives an
                // empty string, unlike the progress save, which always builds its string.
                status = i + "#" + Convert.ToInt32(dic["@WIAssignment_Id"]);
            }

            return status;
        }

        // get summary
        public List<FensaTro.Employee.TokenSummary> EP_GetTokenSummary(FensaTro.Employee.LoginFilter objFilter)
        {
            // Summary rows for one employee, keyed only by the Employee_Id carried in the login
            // filter.
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("@Employee_Id", objFilter.Employee_Id);
            return objSqlHelper.GetSingleDataList<FensaTro.Employee.TokenSummary>("SP_EP_GetTokenSummary", ref dic);
        }

        // get employee details
        public List<FensaTro.Employee.Employee> EP_GetEmployeeDetails(FensaTro.Employee.LoginFilter objFilter)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("@Employee_Id", objFilter.Employee_Id);
            return objSqlHelper.GetSingleDataList<FensaTro.Employee.Employee>("SP_EP_GetEmployeeDetails", ref dic);
        }

        // get remark list

        public List<FensaTro.Employee.RemarkData> GetRemarkList()
        {
            // Takes no inputs. The dictionary stays empty but is still passed, because the helper
            // takes it by ref.
            Dictionary<string, object> dic = new Dictionary<string, object>();
            return objSqlHelper.GetSingleDataList<FensaTro.Employee.RemarkData>("SP_EP_GetRemarks", ref dic);
        }
        public List<List<object>> GetMasters_Token(FensaTro.TicketMaster.MasterDataFilter objFilter)
        {
            // Sends both the employee and customer ids to SP_EP_GetMasters_Token.
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("@Employee_Id", objFilter.Employee_Id);
            dic.Add("@Customer_Id", objFilter.Customer_Id);

            lst = new List<List<object>>();
            List<object> lstCustomerList = new List<object>(); //list customer
            List<object> lstPIDList = new List<object>(); // list PID
            List<object> lstContactList = new List<object>(); // contact list
            List<object> lstModuleList = new List<object>(); // module list
            List<object> lstProgressStatusList = new List<object>(); // progress
            List<object> lstEmployeeList = new List<object>(); //  employee list
            List<object> lstReportingModList = new List<object>();// reporting mod
            List<object> lstPriorityList = new List<object>(); // priority
            List<object> lsttokentypelst = new List<object>(); // tokentype
            List<object> lsttokenCatlst = new List<object>();//// tokenCat
            List<object> reasonmaster = new List<object>(); // reasonlist

            // Each inner list starts with one blank instance of its row type before
            // GetMultipleDataList receives the whole structure.
            lstCustomerList.Add(new CustomerList()); // lstCustomerList
            lstPIDList.Add(new PIDList()); // lstPIDList
            lstContactList.Add(new ContactList()); // lstContactList
            lstModuleList.Add(new ModuleDataList()); // lstModuleList
            lstProgressStatusList.Add(new ProgressStatusList());
            lstEmployeeList.Add(new EmployeeList()); // lstEmployeeList
            lstReportingModList.Add(new ReportingModList()); // lstReportingModList
            lstPriorityList.Add(new PriorityList());
            lsttokentypelst.Add(new TokentypeList());
            lsttokenCatlst.Add(new TokenCatList());
            reasonmaster.Add(new ReasonMaster());

            // The order of these Add calls fixes the index callers use for each list, from the
            // customer list at 0 through the reason list at 10, for 11 lists in all.
            lst.Add(lstCustomerList);
            lst.Add(lstPIDList);
            lst.Add(lstContactList);
            lst.Add(lstModuleList);
            lst.Add(lstProgressStatusList);
            lst.Add(lstEmployeeList);
            lst.Add(lstReportingModList);
            lst.Add(lstPriorityList);
            lst.Add(lsttokentypelst);
            lst.Add(lsttokenCatlst);
            lst.Add(reasonmaster);

            // lst is passed by ref and then returned, so the caller gets whatever the helper
            // leaves in it.
            objSqlHelper.GetMultipleDataList(ref lst, "SP_EP_GetMasters_Token", ref dic);
            return lst;
        }
        public List<List<object>> GetMasters_TokenBrowse(FensaTro.TicketMaster.MasterDataFilter objFilter)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            // Only the employee id is sent. The filter's customer id is not used by this method.
            dic.Add("@Employee_Id", objFilter.Employee_Id);

            lst = new List<List<object>>();
            List<object> lstModuleList = new List<object>(); // module list
            List<object> lstCustomerList = new List<object>(); //list customer
            List<object> lstEmployeeList = new List<object>(); //  employee list

            lstModuleList.Add(new ModuleDataList()); // lstModuleList
            lstCustomerList.Add(new CustomerList()); // lstCustomerList
            lstEmployeeList.Add(new EmployeeList()); // lstEmployeeList

            // Here the module list is at index 0, customers at 1 and employees at 2. This differs
            // from the order in GetMasters_Token, so indexes from one result do not carry over to
            // the other.
            lst.Add(lstModuleList);
            lst.Add(lstCustomerList);
            lst.Add(lstEmployeeList);

            objSqlHelper.GetMultipleDataList(ref lst, "SP_EP_GetMasters_TokenBrowse", ref dic);
            return lst;
        }
    }
}

/*
 * Relays login, logout, contact, ticket, work item, token summary, employee, remark and
 * master-data requests to one EPSevicesDL instance created in the constructor. Each method hands
 * its filter straight to the data-layer method of the same name and returns that result unchanged.
 * No validation, caching or ordering between calls, such as login before logout, is enforced in
 * this class.
 */
using DataAccessLayer;
using FensaTro;
using FensaTro.Employee;
using System.Collections.Generic;

namespace BusinessLogicLayer
{
    public class EPServicesBL
    {

        /// <summary>
        /// Set in the constructor and never replaced, so all calls on one instance share the same
        /// data-access object.
        /// </summary>
        private EPSevicesDL objEPSevicesDL;

        public EPServicesBL()
        {
            objEPSevicesDL = new DataAccessLayer.EPSevicesDL();
        }

        public List<LoginDetails> EP_Login(LoginFilter objFilter)
        {
            return objEPSevicesDL.EP_Login(objFilter);
        }

        public int EP_LogOut(LoginFilter objFilter)
        {
            return objEPSevicesDL.EP_LogOut(objFilter);
        }

        public List<ContactBrowse> GetContactDetails(LoginFilter objFilter)
        {
            return objEPSevicesDL.GetContactDetails(objFilter);
        }

        public List<EPTicketDetails> GetEPTicketDetails(TicketDetailsFilter objFilter)
        {
            return objEPSevicesDL.GetEPTicketDetails(objFilter);
        }

        public string Save_EP_WorkItem_Progress(WorkItem_ProgressFilter objFilter)
        {
            return objEPSevicesDL.Save_EP_WorkItem_Progress(objFilter);
        }

        public string Save_EP_WorkItem_Assignment(WorkItem_AssignmentFilter objFilter)
        {
            return objEPSevicesDL.Save_EP_WorkItem_Assignment(objFilter);
        }

        public List<TokenSummary> EP_GetTokenSummary(LoginFilter objFilter)
        {
            return objEPSevicesDL.EP_GetTokenSummary(objFilter);
        }

        public List<Employee> EP_GetEmployeeDetails(LoginFilter objFilter)
        {
            return objEPSevicesDL.EP_GetEmployeeDetails(objFilter);
        }

        public List<RemarkData> GetRemarkList()
        {
            return objEPSevicesDL.GetRemarkList();
        }

        /// <summary>
        /// Both master-data methods return a list of lists of object, so callers must know the
        /// order and element types of each inner list that the data layer produces.
        /// </summary>
        public List<List<object>> GetMasters_Token(FensaTro.TicketMaster.MasterDataFilter objFilter)
        {
            return objEPSevicesDL.GetMasters_Token(objFilter);
        }

        public List<List<object>> GetMasters_TokenBrowse(FensaTro.TicketMaster.MasterDataFilter objFilter)
        {
            return objEPSevicesDL.GetMasters_TokenBrowse(objFilter);
        }
    }
}

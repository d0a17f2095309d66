/*
 * Exposes ticket, employee-portal, OTP, work-item report, timesheet and feedback operations as
 * service methods. Each method takes a JSON string, deserializes it with
 * DataContractJsonSerializer into a filter type, passes that to TicketBL or EPServicesBL, and
 * wraps the outcome in a response object carrying IsSuccess and ClientMessage. Write operations
 * get back a '#'-separated string: its first segment, read as an integer, decides success, and
 * later segments supply ids. Several writes then build an EmailFilters record, fetch mail rows
 * through TicketBL.EmailTokenAlert, and hand them to SendEmail, which sends the first row over
 * SMTP and records the outcome with TokenAlertUpdate. Service methods catch exceptions and report
 * them in ClientMessage instead of throwing.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using BusinessLogicLayer;
using System.Configuration;
using PeltabexSupportServicesResponse;
using System.Net.Mail;
using FensaTro;
using System.Data;
using FensaTro.ExtensionMethods;
using FensaTro.Employee;


using PeltabexSupportServices.App_Code;
namespace PeltabexSupportServices
{
    /// <summary>
    /// Holds no instance fields: every call creates its own business-layer object, so nothing is
    /// carried from one call to the next apart from the static connection string set in the
    /// constructor.
    /// </summary>
    public class TicketService : ITicketService
    {
        public TicketService()
        {
            // ConnectionStrings returns null for a name that is not configured, so without a
            // PeltabexSupportString entry ToString throws here and the service instance cannot be
            // created. The static DBConnectionBL setting is reassigned on each construction,
            // before any service method can reach the business layer.
            DBConnectionBL.SetConnectionString = ConfigurationManager.ConnectionStrings["PeltabexSupportString"].ToString();
        }

        #region Master Data Services
        /// <summary>
        /// Takes GUID directly rather than JSON and forwards it unchanged to TicketBL; on failure
        /// only the exception message is returned, not the stack trace.
        /// </summary>
        public MoueleListResponse GetAllModuleList(int GUID)
        {
            var response = new MoueleListResponse();
            try
            {
                TicketBL blLayer = new TicketBL();
                response.lstModule = blLayer.GetAllModuleList(GUID);
                response.IsSuccess = true;
                response.ClientMessage = "Success";
            }
            catch (Exception e)
            {
                response.IsSuccess = false;
                response.ClientMessage = e.Message.ToString();
            }

            return response;
        }

        #endregion
        #region Cloud Desk Request Services

        /// <summary>
        /// Reads a TicketBrowseFilter from the JSON and returns matching tickets. Unlike most write
        /// methods, its catch reports e.ToString(), so a failure sends the full exception text,
        /// stack trace included, back in ClientMessage.
        /// </summary>
        public TicketDetailsResponse GetTokenDetails_List(string objData)
        {
            var response = new TicketDetailsResponse();
            try
            {
                // ReadObject needs a stream, so the request text is turned into UTF-16
                // little-endian bytes with Encoding.Unicode; the same pattern repeats in every
                // JSON-taking method below. A null objData makes GetBytes throw
                // ArgumentNullException, which the catch turns into a failure response.
                using (MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(objData)))
                {
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(TicketBrowseFilter));
                    // Malformed JSON, or JSON that does not match TicketBrowseFilter's data
                    // contract, makes ReadObject throw, and the method returns IsSuccess false
                    // without touching the business layer.
                    TicketBrowseFilter filter = (TicketBrowseFilter)ser.ReadObject(ms);
                    TicketBL blLayer = new TicketBL();
                    response.lstTicketDetails = blLayer.GetTokenDetails_List(filter);
                    // TotalRecordCount is read from the returned list through the
                    // getTotalRecordCount extension method, so a null list makes this line throw
                    // and the whole call report failure.
                    response.TotalRecordCount = response.lstTicketDetails.getTotalRecordCount();
                    response.IsSuccess = true;
                    response.ClientMessage = "Success";
                }
            }
            catch (Exception e)
            {
                response.IsSuccess = false;
                response.ClientMessage = e.ToString();
            }

            return response;
        }

        /// <summary>
        /// Saves a ticket and, only when the request carried WorkItem_Id 0, looks up and sends the
        /// alert mail using the id the save returned.
        /// </summary>
        public BaseResponse SaveTicket(string objData)
        {
            var response = new BaseResponse();
            try
            {
                using (MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(objData)))
                {
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(TicketDetails));
                    TicketDetails filter = (TicketDetails)ser.ReadObject(ms);
                    TicketBL blLayer = new TicketBL();
                    // The business layer answers with a '#'-separated string, for example
                    // "1#345#T9", which splits into ["1", "345", "T9"]. A non-numeric first
                    // segment makes Convert.ToInt32 throw FormatException, and fewer than three
                    // segments make the data[2] read below throw IndexOutOfRangeException; both
                    // end in the catch.
                    string[] data = blLayer.SaveTicket(filter).Split('#');
                    // Any first segment above zero counts as success; "0" or a negative number
                    // yields IsSuccess false with "Fail", while the later segments are still read.
                    response.IsSuccess = Convert.ToInt32(data[0]) > 0 ? true : false;
                    response.ClientMessage = Convert.ToInt32(data[0]) > 0 ? "Success" : "Fail";
                    // With the example result "1#345#T9", Data becomes
                    // "WorkItem_Id-345#TokenNo-T9", so callers must split on '#' and '-' to
                    // recover both values.
                    response.Data = "WorkItem_Id-" + data[1] + "#TokenNo-" + data[2];

                    // A request with a non-zero WorkItem_Id saves without any mail. For the zero
                    // case, the mail's WorkItem_Id is taken from data[1], the id returned by the
                    // save, not from the request.
                    if (filter.WorkItem_Id == 0)
                    {
                        EmailFilters emailDetails = new EmailFilters();
                        emailDetails.WorkItem_Id = Convert.ToInt32(data[1]);
                        emailDetails.Process_Id = 1;
                        emailDetails.Ref_Id = 0;
                        emailDetails.Email_From = "support@dordezo.example";
                        emailDetails.UserName = filter.User_Name;
                        // An exception from EmailTokenAlert lands in the outer catch and turns the
                        // response into a failure even though the save has already been done;
                        // errors while sending are caught inside SendEmail and never reach this
                        // method.
                        DataTable dtemailData = blLayer.EmailTokenAlert(emailDetails);
                        SendEmail(dtemailData, filter.User_Name);
                    }
                }
            }
            catch (Exception e)
            {
                response.IsSuccess = false;
                response.ClientMessage = e.Message.ToString();
            }

            return response;
        }

        /// <summary>
        /// Reads a TicketListSingleFilter and returns the summary rows for one ticket; failures
        /// report e.ToString().
        /// </summary>
        public TicketDetailsSummaryResponse GetTokenDetails_Single(string objData)
        {
            var response = new TicketDetailsSummaryResponse();
            try
            {
                using (MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(objData)))
                {
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(TicketListSingleFilter));
                    TicketListSingleFilter filter = (TicketListSingleFilter)ser.ReadObject(ms);
                    TicketBL blLayer = new TicketBL();
                    var data = blLayer.GetTokenDetails_Single(filter);
                    // The raw business-layer result is mapped to TicketDetailsSummary items by the
                    // ConvertToType extension before being placed on the response.
                    response.lstTicketDetailsSummary = data.ConvertToType<TicketDetailsSummary>();
                    response.IsSuccess = true;
                    response.ClientMessage = "Success";
                }
            }
            catch (Exception e)
            {
                response.IsSuccess = false;
                response.ClientMessage = e.ToString();
            }

            return response;
        }

        /// <summary>
        /// Saves comments and then runs the mail lookup and send whatever the first segment was, so
        /// a "Fail" result still triggers EmailTokenAlert.
        /// </summary>
        public BaseResponse SaveAllComments(string objData)
        {
            
            var response = new BaseResponse();
            var emailresponse = new EmailResponse();
            try
            {
                using (MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(objData)))
                {
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(AllCommentsData));
                    AllCommentsData filter = (AllCommentsData)ser.ReadObject(ms);
                    TicketBL blLayer = new TicketBL();
                    string[] data = blLayer.SaveAllComments(filter).Split('#');
                    response.IsSuccess = Convert.ToInt32(data[0]) > 0 ? true : false;
                    response.ClientMessage = Convert.ToInt32(data[0]) > 0 ? "Success" : "Fail";
                    // For a result such as "1#77#text", Data becomes "Comment_Id -77"; the space
                    // before the dash is part of the string callers receive.
                    response.Data = "Comment_Id -" + data[1];
                    string mailText = data[2];

                    EmailFilters emailDetails = new EmailFilters();
                    emailDetails.WorkItem_Id = filter.WorkItem_Id;
                    emailDetails.Process_Id = 5;
                    // Ref_Id is the id from the second segment, so the mail lookup is tied to the
                    // comment just saved rather than only to the work item.
                    emailDetails.Ref_Id = Convert.ToInt32(data[1]);
                    emailDetails.Email_From = "support@dordezo.example";
                    emailDetails.UserName = filter.UserName;
                    DataTable dtemailData = blLayer.EmailTokenAlert(emailDetails);
                    SendEmail(dtemailData, filter.UserName);
                }
            }
            catch (Exception e)
            {
                response.IsSuccess = false;
                response.ClientMessage = e.Message.ToString();
            }

            return response;
        }

        /// <summary>
        /// Saves an escalation and sends its mail. No Data is set, so callers get only IsSuccess
        /// and ClientMessage, and the result must still have at least two segments because data[1]
        /// feeds Ref_Id.
        /// </summary>
        public BaseResponse SaveEscalation(string objData)
        {

            var response = new BaseResponse();
            var emailresponse = new EmailResponse();
            try
            {
                using (MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(objData)))
                {
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(EscalationData));
                    EscalationData filter = (EscalationData)ser.ReadObject(ms);
                    TicketBL blLayer = new TicketBL();
                    string[] data = blLayer.SaveEscalation(filter).Split('#');
                    response.IsSuccess = Convert.ToInt32(data[0]) > 0 ? true : false;
                    response.ClientMessage = Convert.ToInt32(data[0]) > 0 ? "Success" : "Fail";

                    EmailFilters emailDetails = new EmailFilters();
                    emailDetails.WorkItem_Id = filter.WorkItem_Id;
                    emailDetails.Process_Id = 4;
                    emailDetails.Ref_Id = Convert.ToInt32(data[1]);
                    emailDetails.Email_From = "support@dordezo.example";
                    emailDetails.UserName = filter.UserName;
                    DataTable dtemailData = blLayer.EmailTokenAlert(emailDetails);
                    SendEmail(dtemailData, filter.UserName);
                }
            }
            catch (Exception e)
            {
                response.IsSuccess = false;
                response.ClientMessage = e.Message.ToString();
            }

            return response;
        }

        /// <summary>
        /// Saves a sign-off. Unlike the other writes, Ref_Id comes from the third segment, data[2],
        /// so the business-layer result must have at least three segments with a numeric third one,
        /// or the call reports failure.
        /// </summary>
        public BaseResponse SaveSignoff(string objData)
        {
            var response = new BaseResponse();
            var emailresponse = new EmailResponse();
            try
            {
                using (MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(objData)))
                {
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(SignoffData));
                    SignoffData filter = (SignoffData)ser.ReadObject(ms);
                    TicketBL blLayer = new TicketBL();
                    string[] data = blLayer.SaveSignoff(filter).Split('#');
                    response.IsSuccess = Convert.ToInt32(data[0]) > 0 ? true : false;
                    response.ClientMessage = Convert.ToInt32(data[0]) > 0 ? "Success" : "Fail";

                    EmailFilters emailDetails = new EmailFilters();
                    emailDetails.WorkItem_Id = filter.WorkItem_Id;
                    emailDetails.Process_Id = 8;
                    emailDetails.Ref_Id = Convert.ToInt32(data[2]);
                    emailDetails.Email_From = "support@dordezo.example";
                    emailDetails.UserName = filter.UserName;
                    DataTable dtemailData = blLayer.EmailTokenAlert(emailDetails);
                    SendEmail(dtemailData, filter.UserName);
                }
            }
            catch (Exception e)
            {
                response.IsSuccess = false;
                response.ClientMessage = e.Message.ToString();
            }

            return response;
        }

        /// <summary>
        /// Forwards GUID to TicketBL and returns customer rows; failures report only the exception
        /// message.
        /// </summary>
        public CustomerDetailsResponse GetCustomerDetails(int GUID)
        {
            var response = new CustomerDetailsResponse();
            try
            {
                TicketBL blLayer = new TicketBL();
                response.lstCustomerDetails = blLayer.GetCustomerDetails(GUID);
                response.IsSuccess = true;
                response.ClientMessage = "Success";
            }
            catch (Exception e)
            {
                response.IsSuccess = false;
                response.ClientMessage = e.Message.ToString();
            }

            return response;
        }

        /// <summary>
        /// Deletes a ticket and sends mail with Process_Id 2 and Ref_Id 0, the same values
        /// CloseTicket uses. Reading data[1] requires the result to have at least two segments.
        /// </summary>
        public BaseResponse DeleteToken(string objData)
        {
            var response = new BaseResponse();
            var emailresponse = new EmailResponse();
            try
            {
                using (MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(objData)))
                {
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(FilterData));
                    FilterData filter = (FilterData)ser.ReadObject(ms);
                    TicketBL blLayer = new TicketBL();
                    string[] data = blLayer.DeleteToken(filter).Split('#');
                    response.IsSuccess = Convert.ToInt32(data[0]) > 0 ? true : false;
                    response.ClientMessage = Convert.ToInt32(data[0]) > 0 ? "Success" : "Fail";
                    string mailText = data[1];

                    EmailFilters emailDetails = new EmailFilters();
                    emailDetails.WorkItem_Id = filter.WorkItem_Id;
                    emailDetails.Process_Id = 2;
                    emailDetails.Ref_Id = 0;
                    emailDetails.Email_From = "support@dordezo.example";
                    emailDetails.UserName = filter.UserName;
                    DataTable dtemailData = blLayer.EmailTokenAlert(emailDetails);
                    SendEmail(dtemailData, filter.UserName);
                }
            }
            catch (Exception e)
            {
                response.IsSuccess = false;
                response.ClientMessage = e.Message.ToString();
            }

            return response;
        }

        /// <summary>
        /// Reads a TokenSummaryFilter and returns summary rows from TicketBL; failures report
        /// e.ToString().
        /// </summary>
        public TokenSummaryResponse GetTokenSummary(string objData)
        {
            var response = new TokenSummaryResponse();
            try
            {
                using (MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(objData)))
                {
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(TokenSummaryFilter));
                    TokenSummaryFilter filter = (TokenSummaryFilter)ser.ReadObject(ms);
                    TicketBL blLayer = new TicketBL();
                    response.lstTokenSummaryDetails = blLayer.GetTokenSummary(filter);
                    response.IsSuccess = true;
                    response.ClientMessage = "Success";
                }
            }
            catch (Exception e)
            {
                response.IsSuccess = false;
                response.ClientMessage = e.ToString();
            }

            return response;
        }

        /// <summary>
        /// Closes a ticket. Only the first segment of the result is read, and the mail lookup runs
        /// regardless of whether it signalled success.
        /// </summary>
        public BaseResponse CloseTicket(string objData)
        {
            var response = new BaseResponse();
            var emailresponse = new EmailResponse();
            try
            {
                using (MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(objData)))
                {
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(FilterData));
                    FilterData filter = (FilterData)ser.ReadObject(ms);
                    TicketBL blLayer = new TicketBL();
                    string[] data = blLayer.CloseTicket(filter).Split('#');
                    response.IsSuccess = Convert.ToInt32(data[0]) > 0 ? true : false;
                    response.ClientMessage = Convert.ToInt32(data[0]) > 0 ? "Success" : "Fail";

                    EmailFilters emailDetails = new EmailFilters();
                    emailDetails.WorkItem_Id = filter.WorkItem_Id;
                    emailDetails.Process_Id = 2;
                    emailDetails.Ref_Id = 0;
                    emailDetails.Email_From = "support@dordezo.example";
                    emailDetails.UserName = filter.UserName;
                    DataTable dtemailData = blLayer.EmailTokenAlert(emailDetails);
                    SendEmail(dtemailData, filter.UserName);
                }
            }
            catch (Exception e)
            {
                response.IsSuccess = false;
                response.ClientMessage = e.Message.ToString();
            }

            return response;
        }
        #endregion

        #region Employee Portal Service
        /// <summary>
        /// Builds a login record from the request and returns the matching login rows. An empty
        /// result is turned into the invalid-credentials message, and an exception into a failure
        /// carrying its message.
        /// </summary>
        public LoginDetailsResponse EP_Login(string objData)
        {
            var response = new LoginDetailsResponse();
            try
            {
                using (MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(objData)))
                {
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(LoginFilter));
                    LoginFilter filter = (LoginFilter)ser.ReadObject(ms);
                    EPServicesBL blLayer = new EPServicesBL();

                    // A fresh LoginFilter is filled instead of passing the deserialized one, so
                    // only Login_Name and Password from the request reach EP_Login; any other
                    // field the client sent is dropped.
                    LoginFilter loginSession = new LoginFilter();
                    string IpAddress = "";
                    // The address comes from resolving this server's own host name, so it
                    // identifies the machine running the service, not the caller. With two or more
                    // addresses the one at index 1 is used, with exactly one the one at index 0,
                    // and with none Var[0] throws and the catch reports failure.
                    IPAddress[] Var = Dns.GetHostAddresses(Dns.GetHostName());
                    if (Var.Length > 1)
                        IpAddress = Var[1].ToString();
                    else
                        IpAddress = Var[0].ToString();

                    loginSession.Login_Name = filter.Login_Name;
                    loginSession.Password = filter.Password;
                    loginSession.IPAddress = IpAddress;
                    // MachineName receives the same IP string, and Browser and OperatingSystem are
                    // sent as empty strings, because nothing in the request supplies them.
                    loginSession.MachineName = IpAddress;
                    loginSession.Browser = "";
                    loginSession.OperatingSystem = "";


                    // Response
                    response.lstLoginDetails = blLayer.EP_Login(loginSession);
                    // These values are provisional and are overwritten by the count check below;
                    // if EP_Login returns null, that check throws NullReferenceException and the
                    // catch reports failure.
                    response.IsSuccess = true;
                    response.ClientMessage = "Success";
                    // Response
                    if (response.lstLoginDetails.Count == 0)
                    {
                        // An empty list is how rejected credentials show up, so the response
                        // carries a fixed message instead of an exception.
                        response.IsSuccess = false;
                        response.ClientMessage = "Invalid username or password.";
                    }
                    else
                    {
                        response.IsSuccess = true;
                        response.ClientMessage = "Success";
                    }
                }
            }
            catch (Exception e)
            {
                response.IsSuccess = false;
                response.ClientMessage = e.Message.ToString();
            }

            return response;
        }

        /// <summary>
        /// Logs a user out using the same server-side address lookup as EP_Login. The password is
        /// not copied, so only Login_Name and the host details reach EP_LogOut.
        /// </summary>
        public BaseResponse EP_LogOut(string objData)
        {
            var response = new BaseResponse();
            try
            {
                using (MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(objData)))
                {
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(LoginFilter));
                    LoginFilter filter = (LoginFilter)ser.ReadObject(ms);

                    EPServicesBL blLayer = new EPServicesBL();

                    LoginFilter loginSession = new LoginFilter();
                    string IpAddress = "";
                    IPAddress[] Var = Dns.GetHostAddresses(Dns.GetHostName());
                    if (Var.Length > 1)
                        IpAddress = Var[1].ToString();
                    else
                        IpAddress = Var[0].ToString();

                    loginSession.Login_Name = filter.Login_Name;
                    loginSession.IPAddress = IpAddress;
                    loginSession.MachineName = IpAddress;
                    loginSession.Browser = "";
                    loginSession.OperatingSystem = "";


                    // Response
                    int Status = blLayer.EP_LogOut(loginSession);
                    // EP_LogOut returns an integer status; any value above zero is success, and
                    // zero or less gives "Fail".
                    response.IsSuccess = Status > 0 ? true : false;
                    response.ClientMessage = Status > 0 ? "Success" : "Fail";
                    // Response
                }
            }
            catch (Exception e)
            {
                response.IsSuccess = false;
                response.ClientMessage = e.Message.ToString();
            }

            return response;
        }

        /// <summary>
        /// Unlike login and logout, the deserialized LoginFilter is passed to GetContactDetails
        /// unchanged, with every field the client sent.
        /// </summary>
        public ContactBrowseListResponse GetContactDetails(string objData)
        {
            var response = new ContactBrowseListResponse();
            try
            {
                using (MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(objData)))
                {
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(LoginFilter));
                    LoginFilter filter = (LoginFilter)ser.ReadObject(ms);

                    EPServicesBL blLayer = new EPServicesBL();
                    response.lstContactBrowse = blLayer.GetContactDetails(filter);
                    response.IsSuccess = true;
                    response.ClientMessage = "Success";
                }
            }
            catch (Exception e)
            {
                response.IsSuccess = false;
                response.ClientMessage = e.Message.ToString();
            }

            return response;
        }

        /// <summary>
        /// Takes no input and returns the remark list from EPServicesBL; failures report only the
        /// exception message.
        /// </summary>
        public ReamrkDetailsResponse GetRemarkList()
        {
            var response = new ReamrkDetailsResponse();
            try
            {
                EPServicesBL blLayer = new EPServicesBL();
                response.lstRemarkDetails = blLayer.GetRemarkList();
                response.IsSuccess = true;
                response.ClientMessage = "Success";
            }
            catch (Exception e)
            {
                response.IsSuccess = false;
                response.ClientMessage = e.Message.ToString();
            }

            return response;
        }

        

        /// <summary>
        /// Reads a TicketDetailsFilter and returns employee-portal ticket rows together with a
        /// TotalRecordCount taken from the list's getTotalRecordCount; failures report
        /// e.ToString().
        /// </summary>
        public EPTicketDetailsResponse GetEPTicketDetails(string objData)
        {
            var response = new EPTicketDetailsResponse();
            try
            {
                using (MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(objData)))
                {
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(TicketDetailsFilter));
                    TicketDetailsFilter filter = (TicketDetailsFilter)ser.ReadObject(ms);
                    EPServicesBL blLayer = new EPServicesBL();

                    response.lstEPTicketDetails = blLayer.GetEPTicketDetails(filter);
                    response.TotalRecordCount = response.lstEPTicketDetails.getTotalRecordCount();
                    response.IsSuccess = true;
                    response.ClientMessage = "Success";
                }
            }
            catch (Exception e)
            {
                response.IsSuccess = false;
                response.ClientMessage = e.ToString();
            }

            return response;
        }

        /// <summary>
        /// Saves a progress entry through EPServicesBL and, only if that succeeded, sends an alert
        /// whose Process_Id depends on the new work-item status.
        /// </summary>
        public BaseResponse Save_EP_WorkItem_Progress(string objData)
        {
            var response = new BaseResponse();
            try
            {
                using (MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(objData)))
                {
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(WorkItem_ProgressFilter));
                    WorkItem_ProgressFilter filter = (WorkItem_ProgressFilter)ser.ReadObject(ms);
                    EPServicesBL blLayer = new EPServicesBL();
                    string[] data = blLayer.Save_EP_WorkItem_Progress(filter).Split('#');
                    response.IsSuccess = Convert.ToInt32(data[0]) > 0 ? true : false;
                    // ClientMessage carries the business layer's own text from the third segment
                    // instead of the fixed "Success"/"Fail" wording used elsewhere.
                    response.ClientMessage = data[2];
                    if (data.Length > 2)
                    {
                        response.Data = "Progress_ID-" + data[1] + "#Message -" + data[2];
                    }

                    // The mail step is skipped when the first segment is zero or negative, so a
                    // failed save sends nothing.
                    if (response.IsSuccess)
                    {
                        EmailFilters emailDetails = new EmailFilters();
                        // A separate TicketBL is needed because EmailTokenAlert is called on
                        // TicketBL, while the save itself went through EPServicesBL.
                        TicketBL blLayer1 = new TicketBL();
                        emailDetails.WorkItem_Id = filter.WorkItem_Id;
                        // WorkItem_Status_Id 80 selects Process_Id 7 for the mail lookup; every
                        // other status selects 3. For example, status 80 gives 7 and status 20
                        // gives 3.
                        if (filter.WorkItem_Status_Id == 80)
                        {
                            emailDetails.Process_Id = 7;
                        }
                        else
                        {
                            emailDetails.Process_Id = 3;
                        }
                        emailDetails.Ref_Id = Convert.ToInt32(data[1]);
                        emailDetails.Email_From = "support@dordezo.example";
                        emailDetails.UserName = filter.User_Name;
                        DataTable dtemailData = blLayer1.EmailTokenAlert(emailDetails);
                        SendEmail(dtemailData, filter.User_Name);
                    }
                }
            }
            catch (Exception e)
            {
                response.IsSuccess = false;
                response.ClientMessage = e.Message.ToString();
            }

            return response;
        }

        /// <summary>
        /// Saves a work-item assignment, returns "WIAssignment_Id-" followed by the second segment
        /// in Data, and always runs the mail lookup with Process_Id 6 and that id as Ref_Id.
        /// </summary>
        public BaseResponse Save_EP_WorkItem_Assignment(string objData)
        {
            var response = new BaseResponse();
            var emailresponse = new EmailResponse();
            try
            {
                using (MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(objData)))
                {
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(WorkItem_AssignmentFilter));
                    WorkItem_AssignmentFilter filter = (WorkItem_AssignmentFilter)ser.ReadObject(ms);
                    EPServicesBL blLayer = new EPServicesBL();
                    string[] data = blLayer.Save_EP_WorkItem_Assignment(filter).Split('#');
                    response.IsSuccess = Convert.ToInt32(data[0]) > 0 ? true : false;
                    response.ClientMessage = Convert.ToInt32(data[0]) > 0 ? "Success" : "Fail";
                    response.Data = "WIAssignment_Id-" + data[1];

                    EmailFilters emailDetails = new EmailFilters();
                    TicketBL blLayer1 = new TicketBL();
                    emailDetails.WorkItem_Id = filter.WorkItem_Id;
                    emailDetails.Process_Id = 6;
                    emailDetails.Ref_Id = Convert.ToInt32(data[1]);
                    emailDetails.Email_From = "support@dordezo.example";
                    emailDetails.UserName = filter.User_Name;
                    DataTable dtemailData = blLayer1.EmailTokenAlert(emailDetails);
                    SendEmail(dtemailData, filter.User_Name);
                }
            }
            catch (Exception e)
            {
                response.IsSuccess = false;
                response.ClientMessage = e.Message.ToString();
            }

            return response;
        }

        /// <summary>
        /// Reuses LoginFilter as the request type and forwards it unchanged to EP_GetTokenSummary.
        /// </summary>
        public Ep_TokenSummaryResponse EP_GetTokenSummary(string objData)
        {
            var response = new Ep_TokenSummaryResponse();
            try
            {
                using (MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(objData)))
                {
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(LoginFilter));
                    LoginFilter filter = (LoginFilter)ser.ReadObject(ms);
                    EPServicesBL blLayer = new EPServicesBL();
                    response.lstTokenSummary = blLayer.EP_GetTokenSummary(filter);
                    response.IsSuccess = true;
                    response.ClientMessage = "Success";
                }
            }
            catch (Exception e)
            {
                response.IsSuccess = false;
                response.ClientMessage = e.Message.ToString();
            }

            return response;
        }

        /// <summary>
        /// Reuses LoginFilter as the request type as well, returning the employee rows from
        /// EP_GetEmployeeDetails.
        /// </summary>
        public EP_EmployeeDetailsResponse EP_GetEmployeeDetails(string objData)
        {
            var response = new EP_EmployeeDetailsResponse();
            try
            {
                using (MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(objData)))
                {
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(LoginFilter));
                    LoginFilter filter = (LoginFilter)ser.ReadObject(ms);
                    EPServicesBL blLayer = new EPServicesBL();
                    response.lstEmployeeDetails = blLayer.EP_GetEmployeeDetails(filter);
                    response.IsSuccess = true;
                    response.ClientMessage = "Success";
                }
            }
            catch (Exception e)
            {
                response.IsSuccess = false;
                response.ClientMessage = e.Message.ToString();
            }

            return response;
        }

        /// <summary>
        /// Reads a MasterDataFilter from the FensaTro.TicketMaster namespace and maps the raw
        /// result to MasterTokenDetailsSummary items with ConvertToType; failures report
        /// e.ToString().
        /// </summary>
        public MasterTokenDetailsSummaryResponse GetMasters_Token(string objData)
        {
            var response = new MasterTokenDetailsSummaryResponse();
            try
            {
                using (MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(objData)))
                {
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(FensaTro.TicketMaster.MasterDataFilter));
                    FensaTro.TicketMaster.MasterDataFilter filter = (FensaTro.TicketMaster.MasterDataFilter)ser.ReadObject(ms);
                    EPServicesBL blLayer = new EPServicesBL();
                    var data = blLayer.GetMasters_Token(filter);
                    response.lstMasterTokenDetails = data.ConvertToType<FensaTro.TicketMaster.MasterTokenDetailsSummary>();
                    response.IsSuccess = true;
                    response.ClientMessage = "Success";
                }
            }
            catch (Exception e)
            {
                response.IsSuccess = false;
                response.ClientMessage = e.ToString();
            }

            return response;
        }

        /// <summary>
        /// Uses the same filter type as GetMasters_Token but calls the browse query and maps the
        /// result to MasterTokenBrowseDetailsSummary items.
        /// </summary>
        public MasterTokenBrowseDetailsSummaryResponse GetMasters_TokenBrowse(string objData)
        {
            var response = new MasterTokenBrowseDetailsSummaryResponse();
            try
            {
                using (MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(objData)))
                {
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(FensaTro.TicketMaster.MasterDataFilter));
                    FensaTro.TicketMaster.MasterDataFilter filter = (FensaTro.TicketMaster.MasterDataFilter)ser.ReadObject(ms);
                    EPServicesBL blLayer = new EPServicesBL();
                    var data = blLayer.GetMasters_TokenBrowse(filter);
                    response.lstMasterTokenBrowseDetails = data.ConvertToType<FensaTro.TicketMaster.MasterTokenBrowseDetailsSummary>();
                    response.IsSuccess = true;
                    response.ClientMessage = "Success";
                }
            }
            catch (Exception e)
            {
                response.IsSuccess = false;
                response.ClientMessage = e.ToString();
            }

            return response;
        }

        /// <summary>
        /// Goes through TicketBL, not EPServicesBL, with a CP_MasterDataFilter, and maps the result
        /// to CP_GetMasters_TokenSummary items.
        /// </summary>
        public CP_GetMasters_TokenSummaryResponse GetCP_GetMasters_Token(string objData)
        {
            var response = new CP_GetMasters_TokenSummaryResponse();
            try
            {
                using (MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(objData)))
                {
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(FensaTro.TicketMaster.CP_MasterDataFilter));
                    FensaTro.TicketMaster.CP_MasterDataFilter filter = (FensaTro.TicketMaster.CP_MasterDataFilter)ser.ReadObject(ms);
                    TicketBL blLayer = new TicketBL();
                    var data = blLayer.GetCP_GetMasters_Token(filter);
                    response.lstCP_GetMasters_TokenSummary = data.ConvertToType<FensaTro.TicketMaster.CP_GetMasters_TokenSummary>();
                    response.IsSuccess = true;
                    response.ClientMessage = "Success";
                }
            }
            catch (Exception e)
            {
                response.IsSuccess = false;
                response.ClientMessage = e.ToString();
            }

            return response;
        }

        #endregion

        #region Email

        /// <summary>
        /// Sends one mail built from the first row of dtEmailData and records the outcome against
        /// that row's Item_Id. It never throws for a send failure; further rows in the table are
        /// ignored.
        /// </summary>
        public void SendEmail(DataTable dtEmailData, string Username)
        {
            TicketBL bLayer = new TicketBL();
            try
            {
                Logger log = new Logger();
                // Each step is written to the log under LogType.Exception, including these
                // ordinary progress entries, so a failed mail can be traced to the last step
                // logged.
                log.Log(LogType.Exception, "Start");
                // TrimEnd drops trailing commas from the recipient list, so "A,B," becomes "A,B";
                // MailMessage accepts such a comma-separated list, but a trailing comma would
                // leave an empty entry.
                string Mailto = dtEmailData.Rows[0]["Email_To"].ToString().TrimEnd(',');
                log.Log(LogType.Exception, "To: " + Mailto.ToString());
                // The sender always comes from EmailConstants.Email_Id; the Email_From that
                // callers put on EmailFilters does not reach this method.
                string Mailfrom = EmailConstants.Email_Id;
                log.Log(LogType.Exception, "from: " + Mailfrom.ToString());
                string CCMail = dtEmailData.Rows[0]["Email_CC"].ToString().TrimEnd(',');
                log.Log(LogType.Exception, "CCMail: " + CCMail.ToString());
                MailMessage mailMessage = new MailMessage(
                    Mailfrom,  
                    Mailto);
                mailMessage.Subject = dtEmailData.Rows[0]["Email_Subject"].ToString();
                mailMessage.Body = dtEmailData.Rows[0]["Email_Text"].ToString();
                // CC is added only when the trimmed Email_CC text is non-empty, because adding an
                // empty string to the collection throws.
                if (!string.IsNullOrEmpty(CCMail))
                    mailMessage.CC.Add(CCMail);
                mailMessage.BodyEncoding = UTF8Encoding.UTF8;
                // Email_Text is sent as HTML, so any markup stored in that column is rendered by
                // the recipient's mail client.
                mailMessage.IsBodyHtml = true;
                SmtpClient smtpClient = new SmtpClient(EmailConstants.Server_Name, EmailConstants.Server_Port);
                System.Net.NetworkCredential mailAuthentication = new System.Net.NetworkCredential(EmailConstants.Email_Id, EmailConstants.Password);
                
                smtpClient.EnableSsl = false;
                // Setting UseDefaultCredentials to false clears the client's credentials, so it
                // must come before Credentials is assigned, or the account from EmailConstants
                // would be lost.
                smtpClient.UseDefaultCredentials = false;
                smtpClient.Credentials = mailAuthentication;
                // Send blocks until the server accepts or rejects the message; a rejection or
                // connection error throws and is recorded by the catch below.
                smtpClient.Send(mailMessage);
                
               // A successful send records the status text "Sucess" with the calling user against
               // the Item_Id of row 0.
               bLayer.TokenAlertUpdate(Convert.ToInt32(dtEmailData.Rows[0]["Item_Id"]),"Sucess" , Username);


            }
            catch (Exception e)
            {
                // The failure is recorded only when the table has at least one row; a null or
                // empty table, which is itself what threw above, is ignored. An exception from
                // TokenAlertUpdate here leaves this method and reaches the caller's catch.
                if (dtEmailData != null && dtEmailData.Rows.Count > 0)
                {
                    bLayer.TokenAlertUpdate(Convert.ToInt32(dtEmailData.Rows[0]["Item_Id"]), e.Message,Username);
                }
            }
        }

        /// <summary>
        /// Returns HTML only when EmailFor is exactly "Test" under case-sensitive ordinal
        /// comparison; any other value, including null, returns an empty string.
        /// </summary>
        public string GetEmailBody(string EmailFor)
        {
            string body = "";
            if (EmailFor == "Test")
            {
                body =  "";
                body += @"<html><body><div><p>Dear Subscriber,</p>" +
                    @"<p>This is acknowledgement of Token generated on Peltabex Support Help Desk.<br/>" +
                    @"This is system generated email, do not reply.</p>" +
                    @"<p>Regards<br/>" +
                    @"Dordezo Infotech Pvt. Ltd.<br/>" +
                    @"Email - support@dordezo.example<br/>" +
                    @"Call - 020-55501234<br/>" +
                    @"Website - www.dordezo.example</p></div></body></html>";
            }
            return body;
        }

        #endregion

        #region OTP Service


        /// <summary>
        /// Forwards the OTP request to TicketBL and reports success when the first segment of its
        /// '#'-separated result is above zero; no Data is returned.
        /// </summary>
        public BaseResponse SendOTP(string objData)
        {
            var response = new BaseResponse();
            try
            {
                using (MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(objData)))
                {
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(SendOTPFilter));
                    SendOTPFilter filter = (SendOTPFilter)ser.ReadObject(ms);
                    TicketBL blLayer = new TicketBL();
                    string[] data = blLayer.SendOTP(filter).Split('#');
                    response.IsSuccess = Convert.ToInt32(data[0]) > 0 ? true : false;
                    response.ClientMessage = Convert.ToInt32(data[0]) > 0 ? "Success" : "Fail";
                }
            }
            catch (Exception e)
            {
                response.IsSuccess = false;
                response.ClientMessage = e.Message.ToString();
            }

            return response;
        }

        /// <summary>
        /// Treats an empty string from VerifyOTP as success and any other text as the error message
        /// shown to the client. A null return does not equal "", so it yields IsSuccess false with
        /// a null ClientMessage.
        /// </summary>
        public BaseResponse VerifyOTP(string objData)
        {
            var response = new BaseResponse();
            try
            {
                string errorMsg = "";
                using (MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(objData)))
                {
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(VerifyOTPFilter));
                    VerifyOTPFilter filter = (VerifyOTPFilter)ser.ReadObject(ms);
                    TicketBL blLayer = new TicketBL();
                    errorMsg = blLayer.VerifyOTP(filter);

                    if (errorMsg == "")
                    {
                        response.IsSuccess = true;
                        response.ClientMessage = "Success";
                    }
                    else
                    {
                        response.IsSuccess = false;
                        response.ClientMessage = errorMsg;
                    }


                }
            }
            catch (Exception e)
            {
                response.IsSuccess = false;
                response.ClientMessage = e.Message.ToString();
            }

            return response;
        }


        #endregion

        #region Work Item Tracking System

        /// <summary>
        /// Returns summary report rows for a WISummaryReportFilter along with the count from
        /// getTotalRecordCount; failures report e.ToString().
        /// </summary>
        public WorkItemsSummaryReportResponse WorkItems_SummaryReport(string objData)
        {
            var response = new WorkItemsSummaryReportResponse();
            try
            {
                using (MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(objData)))
                {
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(WISummaryReportFilter));
                    WISummaryReportFilter filter = (WISummaryReportFilter)ser.ReadObject(ms);
                    TicketBL blLayer = new TicketBL();
                    response.lstWorkItemsSummaryReport = blLayer.GetWorkItems_SummaryReport_List(filter);
                    response.TotalRecordCount = response.lstWorkItemsSummaryReport.getTotalRecordCount();
                    response.IsSuccess = true;
                    response.ClientMessage = "Success";
                }
            }
            catch (Exception e)
            {
                response.IsSuccess = false;
                response.ClientMessage = e.ToString();
            }

            return response;
        }

        /// <summary>
        /// Shares its response type with WorkItems_SummaryReport, so a drill-down request comes
        /// back in the same shape, filled from the drill-down query.
        /// </summary>
        public WorkItemsSummaryReportResponse WorkItems_SummaryReport_DrillDown(string objData)
        {
            var response = new WorkItemsSummaryReportResponse();
            try
            {
                using (MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(objData)))
                {
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(WISummaryReportDrillDownFilter));
                    WISummaryReportDrillDownFilter filter = (WISummaryReportDrillDownFilter)ser.ReadObject(ms);
                    TicketBL blLayer = new TicketBL();
                    response.lstWorkItemsSummaryReport = blLayer.GetWorkItems_SummaryReport_DrillDown_List(filter);
                    response.TotalRecordCount = response.lstWorkItemsSummaryReport.getTotalRecordCount();
                    response.IsSuccess = true;
                    response.ClientMessage = "Success";
                }
            }
            catch (Exception e)
            {
                response.IsSuccess = false;
                response.ClientMessage = e.ToString();
            }

            return response;
        }
        /// <summary>
        /// Returns level-wise work-item summary rows and their total count from
        /// getTotalRecordCount; failures report e.ToString().
        /// </summary>
        public WorkItemsLevelwiseSummaryResponse WorkItems_Levelwise_Summary(string objData)
        {
            var response = new WorkItemsLevelwiseSummaryResponse();
            try
            {
                using (MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(objData)))
                {
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(WorkItemsLevelwiseSummaryFilter));
                    WorkItemsLevelwiseSummaryFilter filter = (WorkItemsLevelwiseSummaryFilter)ser.ReadObject(ms);
                    TicketBL blLayer = new TicketBL();
                    response.lstWorkItemsLevelwiseSummary = blLayer.WorkItems_Levelwise_Summary(filter);
                    response.TotalRecordCount = response.lstWorkItemsLevelwiseSummary.getTotalRecordCount();
                    response.IsSuccess = true;
                    response.ClientMessage = "Success";
                }
            }
            catch (Exception e)
            {
                response.IsSuccess = false;
                response.ClientMessage = e.ToString();
            }

            return response;
        }
        #endregion

        #region Timesheet Services


        /// <summary>
        /// Reads a TimeSheetFilter and returns timesheet rows from TicketBL; failures report
        /// e.ToString().
        /// </summary>
        public TimesheetSummaryResponse GetTimesheet(string objData)
        {
            var response = new TimesheetSummaryResponse();
            try
            {
                using (MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(objData)))
                {
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(TimeSheetFilter));
                    TimeSheetFilter filter = (TimeSheetFilter)ser.ReadObject(ms);
                    TicketBL blLayer = new TicketBL();
                    response.lstTimesheetSummary = blLayer.GetTimesheet(filter);
                    response.IsSuccess = true;
                    response.ClientMessage = "Success";
                }
            }
            catch (Exception e)
            {
                response.IsSuccess = false;
                response.ClientMessage = e.ToString();
            }

            return response;
        }

        /// <summary>
        /// SaveTimeSheet returns an integer id rather than a '#'-separated string, so success is
        /// simply an id above zero and Data is always set to an empty string on a completed call.
        /// </summary>
        public BaseResponse SaveTimeSheet(string objData)
        {
            var response = new BaseResponse();
            int Timesheet_Id = 0;
            try
            {
                using (MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(objData)))
                {
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(TimesheetList));
                    TimesheetList filter = (TimesheetList)ser.ReadObject(ms);
                    TicketBL blLayer = new TicketBL();
                    Timesheet_Id = blLayer.SaveTimeSheet(filter);
                    response.IsSuccess = Convert.ToInt32(Timesheet_Id) > 0 ? true : false;
                    response.ClientMessage = Convert.ToInt32(Timesheet_Id) > 0 ? "Success" : "Fail";
                    response.Data = "";
                }
            }
            catch (Exception e)
            {
                response.IsSuccess = false;
                response.ClientMessage = e.Message.ToString();
            }

            return response;
        }

        #endregion

        #region TicketFeedback Service
        /// <summary>
        /// Saves feedback for a work item and returns the whole raw business-layer result in Data,
        /// so the client receives every segment unchanged.
        /// </summary>
        public BaseResponse SaveWorkItemFeedback(string objData)
        {
            var response = new BaseResponse();
            var emailresponse = new EmailResponse();
            string result = "";
            try
            {
                using (MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(objData)))
                {
                    DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(WorkItemFeedback));
                    WorkItemFeedback filter = (WorkItemFeedback)ser.ReadObject(ms);
                    TicketBL blLayer = new TicketBL();
                    result = blLayer.SaveWorkItemFeedback(filter);
                    string[] data = result.Split('#');
                    response.IsSuccess = Convert.ToInt32(data[0]) > 0 ? true : false;
                    response.ClientMessage = Convert.ToInt32(data[0]) > 0 ? "Success" : "Fail";
                    response.Data = result;

                    //Alert for Bad and good
                    if (filter.Rating == 1 || filter.Rating == 5)
                    {
                        // Ratings other than 1 and 5 skip the mail entirely. For those two,
                        // data[1] must exist and be numeric, so a shorter result fails only
                        // rated-1 or rated-5 requests, and only after the feedback was saved.
                        EmailFilters emailDetails = new EmailFilters();
                        emailDetails.WorkItem_Id = filter.WorkItem_Id;
                        emailDetails.Process_Id = 9;
                        // Ref_Id is the id from the second segment of the save result, with
                        // Process_Id 9 selecting the mail lookup for feedback.
                        emailDetails.Ref_Id = Convert.ToInt32(data[1]);
                        emailDetails.Email_From = "support@dordezo.example";
                        emailDetails.UserName = filter.UserName;
                        DataTable dtemailData = blLayer.EmailTokenAlert(emailDetails);
                        SendEmail(dtemailData, filter.UserName);
                    }
                }
            }
            catch (Exception e)
            {
                response.IsSuccess = false;
                response.ClientMessage = e.Message.ToString();
            }

            return response;
        }

        #endregion
    }
}

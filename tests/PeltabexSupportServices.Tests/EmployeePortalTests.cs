/*
 * Tests the employee-portal operations of TicketService against the running service, its database
 * and its mail output. The helpers wrap repeated calls. Summary reads an employee's first
 * token-summary row, and Assign and Progress post an assignment or a progress step. EmployeeTicket
 * finds a ticket in an employee's full list, and Single reads a ticket's detail view. Tests that
 * count pending or closed tokens read the summary before and after a change, so they rely on the
 * serial test run set in Api. The tests also depend on seeded employees 101 and 102, customers 1
 * and 2, and their contacts and modules.
 */
using System.Linq;
using System.Text.Json;
using Xunit;
using static PeltabexSupportServices.Tests.Api;

namespace PeltabexSupportServices.Tests
{
    /// <summary>Employee portal jobs of TicketService.</summary>
    public class EmployeePortalTests
    {
        const string Ticket = "TicketService";

        /// <summary>
        /// Takes row 0 without a check, so an empty summary list throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        static JsonElement Summary(int employee) => Rows(Post(Ticket, "EP_GetTokenSummary", new { Employee_Id = employee }), "lstTokenSummary")[0];

        static JsonElement Assign(int id, int employee)
        {
            return Post(Ticket, "Save_EP_WorkItem_Assignment", new { WorkItem_Id = id, Assign_to = employee, Assign_In_Date = "2026-12-13",
                Assigner_Remark = "please take it", User_Name = "meera", Reason_Id = 1 });
        }

        static JsonElement Progress(int id, int status)
        {
            return Post(Ticket, "Save_EP_WorkItem_Progress", new { WorkItem_Id = id, Progress_Date = "", SCType_ID = 21, Version = "5.2",
                WorkItem_Status_Id = status, Remark = "worked on it", User_Name = "anil" });
        }

        static JsonElement? EmployeeTicket(int id, int employee)
        {
            // PageSize 0 is expected to return every row, which the count check confirms. The cast
            // to nullable lets FirstOrDefault return null when the ticket is not in this
            // employee's list.
            var list = Post(Ticket, "GetEPTicketDetails", new { Assigned_To = employee, PageIndex = 1, PageSize = 0 });
            Ok(list);
            Assert.Equal(Rows(list, "lstEPTicketDetails").Count, list.GetProperty("TotalRecordCount").GetInt32());
            return Rows(list, "lstEPTicketDetails").Cast<JsonElement?>().FirstOrDefault(t => t.Value.GetProperty("WorkItem_Id").GetInt32() == id);
        }

        static JsonElement Single(int id)
        {
            // Reads the detail view in Mode 2 with Customer_Id 0, the form the tests use for the
            // employee side.
            return Post(Ticket, "GetTokenDetails_Single", new { WorkItem_Id = id, Customer_Id = 0, UserName = "anil", Mode = 2 })
                .GetProperty("lstTicketDetailsSummary");
        }

        [Fact]
        public void EP_Login_returns_the_employee_for_the_right_password_and_records_the_login()
        {
            var right = Post(Ticket, "EP_Login", new { Login_Name = "meera", Password = "meera@123" });
            Ok(right);
            Assert.Equal(102, Assert.Single(Rows(right, "lstLoginDetails")).GetProperty("Employee_Id").GetInt32());
            // A successful login must leave a Login_Log row for employee 102 with a non-empty IP
            // address. Scalar returns null if there is none.
            Assert.NotNull(Scalar("SELECT IPAddress FROM Login_Log WHERE Emp_Id = 102 AND IPAddress <> '' ORDER BY Log_Id DESC LIMIT 1"));

            var wrong = Post(Ticket, "EP_Login", new { Login_Name = "meera", Password = "guess" });
            Assert.False(wrong.GetProperty("IsSuccess").GetBoolean());
            Assert.Equal("Invalid username or password.", wrong.GetProperty("ClientMessage").GetString());
        }

        /// <summary>
        /// Logs in first so an open login exists. The first logout succeeds, and the second finds
        /// none open and fails.
        /// </summary>
        [Fact]
        public void EP_LogOut_ends_an_open_login_and_fails_with_none_open()
        {
            Ok(Post(Ticket, "EP_Login", new { Login_Name = "anil", Password = "anil@123" }));
            Ok(Post(Ticket, "EP_LogOut", new { Login_Name = "anil" }));
            var again = Post(Ticket, "EP_LogOut", new { Login_Name = "anil" });
            Assert.False(again.GetProperty("IsSuccess").GetBoolean());
            Assert.Equal("Fail", again.GetProperty("ClientMessage").GetString());
        }

        [Fact]
        public void GetContactDetails_lists_the_contacts_of_the_customers()
        {
            var response = Post(Ticket, "GetContactDetails", new { Employee_Id = 101 });
            Ok(response);
            // Assert.Equal on sequences also checks order, so the contacts must come back in this
            // order.
            Assert.Equal(new[] { "Vik Nair", "Neha Shah" }, Rows(response, "lstContactBrowse").Select(c => c.GetProperty("Name").GetString()));
        }

        [Fact]
        public void GetRemarkList_returns_the_remarks()
        {
            var response = Get(Ticket, "GetRemarkList");
            Ok(response);
            Assert.Equal("Working on it", Rows(response, "lstRemarkDetails")[0].GetProperty("Description").GetString());
        }

        [Fact]
        public void Save_EP_WorkItem_Assignment_shows_in_the_lists_and_summary_and_mails_alert_6()
        {
            // Reads the pending count before assigning; the assignment must raise it by exactly
            // one.
            int pending = Summary(102).GetProperty("Pending_Tokens").GetInt32();
            var (id, token) = NewTicket();
            var response = Assign(id, 102);
            Ok(response);

            Assert.Equal("Assigned", EmployeeTicket(id, 102).Value.GetProperty("Status_Desc").GetString());
            var assignment = Assert.Single(Rows(Single(id), "lstAssignmentDetails"));
            Assert.Equal("Meera Joshi", assignment.GetProperty("Emp_Name").GetString());
            Assert.Equal(pending + 1, Summary(102).GetProperty("Pending_Tokens").GetInt32());
            // MailWith waits for the assignment mail that names this token. AlertResult reads the
            // Send_Remark the service stored for the alert with process 6, and it must be the
            // service's exact text.
            string mail = MailWith($"Assignment: Token No {token}");
            Assert.Contains("Cc: meera@dordezo.example", mail);
            Assert.Equal("Sucess", AlertResult(id, 6));

            // Assigning an unknown ticket must fail.
            Assert.False(Assign(999999, 102).GetProperty("IsSuccess").GetBoolean());
        }

        [Fact]
        public void Save_EP_WorkItem_Progress_moves_the_ticket_and_mails_alert_3_or_7_for_status_80()
        {
            var (id, token) = NewTicket();
            Ok(Assign(id, 101));
            // The summary is read after the assignment, so the new ticket is already counted as
            // pending. After status 80 the pending count must be one lower: for example 5 before
            // gives 4 after.
            var summary = Summary(101);

            // Status 30 must show as "In Progress" with the message "Progress saved." and send a
            // progress mail.
            var progress = Progress(id, 30);
            Ok(progress);
            Assert.Equal("Progress saved.", progress.GetProperty("ClientMessage").GetString());
            Assert.Equal("In Progress", EmployeeTicket(id, 101).Value.GetProperty("Status_Desc").GetString());
            Assert.NotNull(MailWith($"Progress: Token No {token}"));

            Ok(Progress(id, 80));
            Assert.Equal(80, EmployeeTicket(id, 101).Value.GetProperty("Status").GetInt32());
            // Both progress steps appear in the ticket's history, oldest first.
            Assert.Equal(new[] { "In Progress", "Resolved" }, Rows(Single(id), "lstProgressDetails").Select(p => p.GetProperty("Status").GetString()));
            Assert.Equal(summary.GetProperty("Pending_Tokens").GetInt32(), Summary(101).GetProperty("Pending_Tokens").GetInt32() + 1);
            // Resolving the ticket must add exactly one to today's closed count, and the service
            // must record an alert with process 7.
            Assert.Equal(summary.GetProperty("Todays_Closed_Tokens").GetInt32() + 1, Summary(101).GetProperty("Todays_Closed_Tokens").GetInt32());
            Assert.NotNull(MailWith($"Resolved: Token No {token}"));
            Assert.Equal("Sucess", AlertResult(id, 7));

            // An unknown ticket answers "Ticket not found." and leaves no alert row for process 3.
            var missing = Progress(999999, 30);
            Assert.False(missing.GetProperty("IsSuccess").GetBoolean());
            Assert.Equal("Ticket not found.", missing.GetProperty("ClientMessage").GetString());
            Assert.Null(AlertResult(999999, 3));
        }

        [Fact]
        public void GetEPTicketDetails_filters_by_customer_and_ticket_number()
        {
            // The ticket belongs to customer 2. Filtering by that customer and the ticket number
            // as a string must return only this ticket, with a total of 1. The same number under
            // customer 1 must return nothing.
            var (id, token) = NewTicket(customer: 2, module: 3, contact: 21);
            var list = Post(Ticket, "GetEPTicketDetails", new { Customer_Id = 2, TicketNo = token.ToString(), PageIndex = 1, PageSize = 10 });
            Ok(list);
            Assert.Equal(id, Assert.Single(Rows(list, "lstEPTicketDetails")).GetProperty("WorkItem_Id").GetInt32());
            Assert.Equal(1, list.GetProperty("TotalRecordCount").GetInt32());

            var otherCustomer = Post(Ticket, "GetEPTicketDetails", new { Customer_Id = 1, TicketNo = token.ToString(), PageIndex = 1, PageSize = 10 });
            Assert.Empty(Rows(otherCustomer, "lstEPTicketDetails"));
        }

        [Fact]
        public void EP_GetEmployeeDetails_returns_the_employee()
        {
            var response = Post(Ticket, "EP_GetEmployeeDetails", new { Employee_Id = 101 });
            Ok(response);
            Assert.Equal("anil@dordezo.example", Assert.Single(Rows(response, "lstEmployeeDetails")).GetProperty("Email_Id").GetString());
        }

        [Fact]
        public void GetMasters_Token_returns_the_eleven_lists()
        {
            // Each count depends on the seeded data for employee 101 and customer 1. For example,
            // exactly one PID (501) and one contact (11) belong to customer 1.
            var response = Post(Ticket, "GetMasters_Token", new { Employee_Id = 101, Customer_Id = 1 });
            Ok(response);
            var masters = response.GetProperty("lstMasterTokenDetails");
            Assert.Equal(2, Rows(masters, "lstCustomerList").Count);
            Assert.Equal(501, Assert.Single(Rows(masters, "lstPIDList")).GetProperty("PID").GetInt32());
            Assert.Equal(11, Assert.Single(Rows(masters, "lstContactList")).GetProperty("Contact_Id").GetInt32());
            Assert.Equal(2, Rows(masters, "lstModuleList").Count);
            Assert.Contains(Rows(masters, "lstProgressStatusList"), s => s.GetProperty("Status_Id").GetInt32() == 80);
            Assert.Equal(2, Rows(masters, "lstEmployeeList").Count);
            Assert.Equal(3, Rows(masters, "lstReportingModList").Count);
            Assert.Equal(3, Rows(masters, "lstPriorityList").Count);
            // Every token type row must have a non-zero Parent_ID, and the categories must come in
            // this order.
            Assert.All(Rows(masters, "lstTokentypeList"), t => Assert.NotEqual(0, t.GetProperty("Parent_ID").GetInt32()));
            Assert.Equal(new[] { "TG", "Bug", "CR", "Upgrade", "Others" }, Rows(masters, "lstTokenCatList").Select(c => c.GetProperty("SC_Type").GetString()));
            Assert.Equal(2, Rows(masters, "lstReasonMasterData").Count);
        }

        [Fact]
        public void GetMasters_TokenBrowse_returns_modules_customers_and_employees()
        {
            // The browse masters return 3 modules where GetMasters_Token with Customer_Id 1
            // returns 2, so the two module lists are not interchangeable.
            var response = Post(Ticket, "GetMasters_TokenBrowse", new { Employee_Id = 101 });
            Ok(response);
            var masters = response.GetProperty("lstMasterTokenBrowseDetails");
            Assert.Equal(3, Rows(masters, "lstModuleList").Count);
            Assert.Equal(2, Rows(masters, "lstCustomerList").Count);
            Assert.Equal(2, Rows(masters, "lstEmployeeList").Count);
        }
    }
}

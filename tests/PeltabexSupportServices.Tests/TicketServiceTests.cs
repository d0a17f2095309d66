/*
 * Covers the customer-portal calls of TicketService, mostly as customer 1. Each test creates its
 * own ticket with NewTicket and reads it back through the paged list (Listed), the single view
 * (Single) and the customer summary (Summary), comparing summary counts before and after. Change
 * posts the status-changing operations with one shared body, so the same helper drives comments,
 * escalation, sign-off, delete and close or reopen, including the failure cases with the unknown
 * id 999999. Mails are found by subject and alerts checked by number.
 */
using System.Linq;
using System.Text.Json;
using Xunit;
using static PeltabexSupportServices.Tests.Api;

namespace PeltabexSupportServices.Tests
{
    /// <summary>Customer portal jobs of TicketService.</summary>
    public class TicketServiceTests
    {
        const string Ticket = "TicketService";

        /// <summary>
        /// Returns the first summary row for customer 1, from which tests read the token totals.
        /// </summary>
        static JsonElement Summary() => Rows(Post(Ticket, "GetTokenSummary", new { Customer_Id = 1, UserName = "vik" }), "lstTokenSummaryDetails")[0];

        /// <summary>
        /// Returns the lstTicketDetailsSummary object, whose nested lists (header, comments,
        /// escalation, sign-off, progress) the tests inspect.
        /// </summary>
        static JsonElement Single(int id)
        {
            var response = Post(Ticket, "GetTokenDetails_Single", new { WorkItem_Id = id, Customer_Id = 1, UserName = "vik", Mode = 1 });
            Ok(response);
            return response.GetProperty("lstTicketDetailsSummary");
        }

        /// <summary>
        /// Returns null when the list has no row for the id, so a deleted ticket can be asserted
        /// absent. The cast to nullable is needed because a default JsonElement is never null.
        /// </summary>
        static JsonElement? Listed(int id)
        {
            var list = Post(Ticket, "GetTokenDetails_List", new { Guid = 1001, WorkItem_Id = id, PageIndex = 1, PageSize = 10 });
            Ok(list);
            return Rows(list, "lstTicketDetails").Cast<JsonElement?>().FirstOrDefault();
        }

        /// <summary>
        /// extra becomes OpenCloseStatus and defaults to 0; for CloseTicket, 0 closes and 1
        /// reopens. Level_Id 2 is the level the escalation test reads back, and status 90 is what
        /// sign-off leaves on the ticket.
        /// </summary>
        static JsonElement Change(string operation, int id, object extra = null)
        {
            return Post(Ticket, operation, new { WorkItem_Id = id, Customer_Id = 1, UserName = "vik", Remark = "from the test", Level_Id = 2,
                New_Status_Id = 90, OpenCloseStatus = extra ?? 0 });
        }

        [Fact]
        public void GetAllModuleList_returns_the_modules_of_a_known_GUID_and_none_for_an_unknown_one()
        {
            var known = Get(Ticket, "GetAllModuleList?GUID=1001");
            Ok(known);
            // The modules must come back in exactly this order.
            Assert.Equal(new[] { "Peltabex", "PeltabexHRM" }, Rows(known, "lstModule").Select(m => m.GetProperty("Module_name").GetString()));

            var unknown = Get(Ticket, "GetAllModuleList?GUID=7");
            Ok(unknown);
            Assert.Empty(Rows(unknown, "lstModule"));
        }

        [Fact]
        public void GetCustomerDetails_returns_the_customer_of_the_GUID()
        {
            var response = Get(Ticket, "GetCustomerDetails?GUID=1002");
            Ok(response);
            var customer = Assert.Single(Rows(response, "lstCustomerDetails"));
            Assert.Equal("Mill Lane Traders", customer.GetProperty("Customer_Name").GetString());
            Assert.Equal(502, customer.GetProperty("pid").GetInt32());
        }

        [Fact]
        public void SaveTicket_adds_a_ticket_that_the_list_single_view_and_summary_show_and_mails_alert_1()
        {
            int total = Summary().GetProperty("Total_Tokens").GetInt32();
            var (id, token) = NewTicket();

            var row = Listed(id).Value;
            Assert.Equal(token, row.GetProperty("Token_No").GetInt32());
            Assert.Equal("New", row.GetProperty("Status_Desc").GetString());
            Assert.Equal(id, Single(id).GetProperty("lstHeaderData")[0].GetProperty("WorkItem_Id").GetInt32());
            Assert.Equal(total + 1, Summary().GetProperty("Total_Tokens").GetInt32());

            string mail = MailWith($"New ticket: Token No {token}");
            Assert.NotNull(mail);
            Assert.Contains("To: vik@harbor.example", mail);
            Assert.Equal("Sucess", AlertResult(id, 1));
        }

        [Fact]
        public void SaveTicket_with_an_id_updates_only_the_customers_own_live_ticket_and_keeps_its_token()
        {
            var (id, token) = NewTicket();
            // With an existing id, SaveTicket updates in place and keeps the token. Data then
            // reads e.g. "WorkItem_Id-12#TokenNo-340" for id 12 and token 340.
            var response = Post(Ticket, "SaveTicket", new { Customer_Id = 1, WorkItem_Id = id, Module_Id = 2, WorkItem_Desc = "Payslip totals wrong",
                Contact_Id = 11, PID = 501, Priority_Id = 2, SCType_Id = 11 });
            Ok(response);
            Assert.Equal($"WorkItem_Id-{id}#TokenNo-{token}", response.GetProperty("Data").GetString());
            var row = Listed(id).Value;
            Assert.Equal("Payslip totals wrong", row.GetProperty("WorkItem_Desc").GetString());
            Assert.Equal("PeltabexHRM", row.GetProperty("Module_name").GetString());

            // An update by customer 2 must fail without its Data revealing the token. After a
            // delete, even the owner's update fails, and the database keeps the last description.
            var otherCustomer = Post(Ticket, "SaveTicket", new { Customer_Id = 2, WorkItem_Id = id, Module_Id = 1, WorkItem_Desc = "not mine", Contact_Id = 21 });
            Assert.False(otherCustomer.GetProperty("IsSuccess").GetBoolean());
            Assert.DoesNotContain(token.ToString(), otherCustomer.GetProperty("Data").GetString() ?? "");
            Ok(Change("DeleteToken", id));
            Assert.False(Post(Ticket, "SaveTicket", new { Customer_Id = 1, WorkItem_Id = id, Module_Id = 1, WorkItem_Desc = "deleted" }).GetProperty("IsSuccess").GetBoolean());
            Assert.Equal("Payslip totals wrong", Scalar("SELECT WorkItem_Desc FROM WorkItem WHERE WorkItem_Id = @w", ("@w", id)));
        }

        [Fact]
        public void GetTokenDetails_List_gives_one_page_and_the_total_of_the_filtered_tickets()
        {
            NewTicket(module: 2);
            NewTicket(module: 2);
            // PageSize 0 yields every matching ticket, so its row count must equal
            // TotalRecordCount.
            var all = Post(Ticket, "GetTokenDetails_List", new { Guid = 1001, Module_Id = 2, PageIndex = 1, PageSize = 0 });
            int total = Rows(all, "lstTicketDetails").Count;
            Assert.Equal(total, all.GetProperty("TotalRecordCount").GetInt32());

            // Page 2 of size 1 must be the second row of the full list, while TotalRecordCount
            // still counts all filtered tickets.
            var page = Post(Ticket, "GetTokenDetails_List", new { Guid = 1001, Module_Id = 2, PageIndex = 2, PageSize = 1 });
            Ok(page);
            Assert.Equal(Rows(all, "lstTicketDetails")[1].GetProperty("WorkItem_Id").GetInt32(),
                Assert.Single(Rows(page, "lstTicketDetails")).GetProperty("WorkItem_Id").GetInt32());
            Assert.Equal(total, page.GetProperty("TotalRecordCount").GetInt32());
            Assert.All(Rows(all, "lstTicketDetails"), t => Assert.Equal(2, t.GetProperty("Module_Id").GetInt32()));

            // Another customer's GUID sees none of these module-2 tickets.
            var otherCustomer = Post(Ticket, "GetTokenDetails_List", new { Guid = 1002, Module_Id = 2, PageIndex = 1, PageSize = 10 });
            Assert.Empty(Rows(otherCustomer, "lstTicketDetails"));
        }

        [Fact]
        public void SaveAllComments_shows_the_comment_in_the_single_view_and_mails_alert_5()
        {
            var (id, token) = NewTicket();
            var response = Post(Ticket, "SaveAllComments", new { WorkItem_Id = id, Customer_Id = 1, UserName = "vik", Remark = "Any update?" });
            Ok(response);
            var comment = Assert.Single(Rows(Single(id), "lstCommentList"));
            Assert.Equal("Any update?", comment.GetProperty("Comments").GetString());
            Assert.NotNull(MailWith($"Comment: Token No {token}"));
            Assert.Equal("Sucess", AlertResult(id, 5));
        }

        [Fact]
        public void SaveEscalation_shows_in_the_single_view_counts_as_escalated_and_mails_alert_4()
        {
            int escalated = Summary().GetProperty("PendingEscalated").GetInt32();
            var (id, token) = NewTicket();
            // Escalating stores level 2, the escalation map lists three rows, and PendingEscalated
            // grows by one.
            Ok(Change("SaveEscalation", id));
            var escalation = Assert.Single(Rows(Single(id), "lstEscalationDetails"));
            Assert.Equal(2, escalation.GetProperty("Level_id").GetInt32());
            Assert.Equal(3, Rows(Single(id), "lstEscalationMap").Count);
            Assert.Equal(escalated + 1, Summary().GetProperty("PendingEscalated").GetInt32());
            Assert.NotNull(MailWith($"Escalation: Token No {token}"));
            Assert.Equal("Sucess", AlertResult(id, 4));
        }

        [Fact]
        public void SaveSignoff_records_the_sign_off_closes_the_ticket_and_mails_alert_8()
        {
            var (id, token) = NewTicket();
            Ok(Change("SaveSignoff", id));
            var signOff = Assert.Single(Rows(Single(id), "lstSignOFFDetails"));
            Assert.Equal("Closed", signOff.GetProperty("Status").GetString());
            Assert.Equal(90, Listed(id).Value.GetProperty("Status").GetInt32());
            Assert.NotNull(MailWith($"Sign-off: Token No {token}"));
            Assert.Equal("Sucess", AlertResult(id, 8));
        }

        [Fact]
        public void CloseTicket_closes_and_reopens_what_the_list_and_summary_show_and_mails_alert_2()
        {
            var (id, token) = NewTicket();
            var before = Summary();
            // Closing moves one ticket from pending to closed in the summary. Reopening sets the
            // status back to New and restores the closed count, and both steps appear in the
            // progress list.
            Ok(Change("CloseTicket", id, 0));
            Assert.Equal("Closed", Listed(id).Value.GetProperty("Status_Desc").GetString());
            Assert.Equal(before.GetProperty("Closed_Tokens").GetInt32() + 1, Summary().GetProperty("Closed_Tokens").GetInt32());
            Assert.Equal(before.GetProperty("Pending_Tokens").GetInt32() - 1, Summary().GetProperty("Pending_Tokens").GetInt32());
            Assert.NotNull(MailWith($"Ticket status changed: Token No {token}"));

            Ok(Change("CloseTicket", id, 1));
            Assert.Equal("New", Listed(id).Value.GetProperty("Status_Desc").GetString());
            Assert.Equal(before.GetProperty("Closed_Tokens").GetInt32(), Summary().GetProperty("Closed_Tokens").GetInt32());
            Assert.Equal(2, Rows(Single(id), "lstProgressDetails").Count);
        }

        [Fact]
        public void DeleteToken_takes_the_ticket_out_of_the_list_and_summary_and_mails_alert_2()
        {
            var (id, token) = NewTicket();
            int total = Summary().GetProperty("Total_Tokens").GetInt32();
            Ok(Change("DeleteToken", id));
            Assert.Null(Listed(id));
            Assert.Equal(total - 1, Summary().GetProperty("Total_Tokens").GetInt32());
            Assert.NotNull(MailWith($"Ticket status changed: Token No {token}"));
            Assert.Equal("Sucess", AlertResult(id, 2));
        }

        [Fact]
        public void Calls_on_a_ticket_that_does_not_exist_change_nothing_and_fail()
        {
            // The alert count and the raw summary JSON are kept, so any write caused by a failing
            // call would show as a difference afterwards.
            int alerts = System.Convert.ToInt32(Scalar("SELECT COUNT(*) FROM Token_Alert"));
            var summary = Summary().GetRawText();
            foreach (string operation in new[] { "SaveAllComments", "SaveEscalation", "SaveSignoff", "DeleteToken", "CloseTicket" })
                Assert.False(Change(operation, 999999).GetProperty("IsSuccess").GetBoolean(), operation);
            Assert.False(Change("CloseTicket", 999999, 1).GetProperty("IsSuccess").GetBoolean());

            Assert.Equal(summary, Summary().GetRawText());
            // COUNT(*) comes back from Scalar as a long, hence 0L.
            Assert.Equal(0L, Scalar("SELECT COUNT(*) FROM WorkItem_Comment WHERE WorkItem_Id = 999999"));
            Assert.Equal(0L, Scalar("SELECT COUNT(*) FROM WorkItem_Progress WHERE WorkItem_Id = 999999"));
            Assert.Equal(alerts, System.Convert.ToInt32(Scalar("SELECT COUNT(*) FROM Token_Alert")));
        }

        [Fact]
        public void A_ticket_of_another_customer_is_out_of_reach()
        {
            // The ticket belongs to customer 2, so Change, which posts as customer 1, must fail,
            // and the single view returns no header for it.
            var (id, _) = NewTicket(customer: 2, module: 3, contact: 21);
            Assert.False(Change("SaveAllComments", id).GetProperty("IsSuccess").GetBoolean());
            Assert.Empty(Rows(Single(id), "lstHeaderData"));
        }

        [Fact]
        public void GetCP_GetMasters_Token_returns_the_customer_modules_and_contacts()
        {
            // For customer 2, the masters hold exactly one module and one contact.
            var response = Post(Ticket, "GetCP_GetMasters_Token", new { WorkItem_Id = 0, Customer_Id = 2 });
            Ok(response);
            var masters = response.GetProperty("lstCP_GetMasters_TokenSummary");
            Assert.Equal("PeltabexCustomerPortal", Assert.Single(Rows(masters, "lstModuleList")).GetProperty("Module_name").GetString());
            Assert.Equal("Neha Shah", Assert.Single(Rows(masters, "lstContactList")).GetProperty("Name").GetString());
        }
    }
}

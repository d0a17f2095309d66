/*
 * Checks the TicketService reports, timesheets, OTP checks and feedback mail. Most tests read a
 * figure, create a ticket with NewTicket and read the figure again, comparing differences instead
 * of absolute counts so tickets made by other tests don't matter. Report sends one summary request
 * for customer 1 over today's date and returns the wanted row. Count turns a missing row into
 * zero. Scalar reads values the API does not return, such as sent OTP codes and stored ratings.
 */
using System;
using System.Linq;
using System.Text.Json;
using Xunit;
using static PeltabexSupportServices.Tests.Api;

namespace PeltabexSupportServices.Tests
{
    /// <summary>Reports, timesheets, OTP and feedback of TicketService.</summary>
    public class ReportTests
    {
        const string Ticket = "TicketService";
        /// <summary>
        /// The yyyy-MM-dd text is used as both FromDate and ToDate, so every report and timesheet
        /// query here is limited to this single day.
        /// </summary>
        static readonly string Today = DateTime.Now.ToString("yyyy-MM-dd");

        static JsonElement Report(int type, int module = 0, string operation = "WorkItems_SummaryReport", int statusType = 0, string scType = "",
            int pidType = 0)
        {
            // Module_Id is sent as text, and pidType goes into the PID flag. The remaining
            // parameters pass through unchanged for both the summary and drill-down operations.
            var response = Post(Ticket, operation, new { FromDate = Today, ToDate = Today, Customer_Id = 1, Emp_Id = 0, Type = type,
                Sort_By = "Id", Module_Id = module.ToString(), SCType_Id = scType, StatusType = statusType, Flag_DordezoPID = pidType });
            Ok(response);
            // Every call checks that TotalRecordCount equals the number of rows actually returned.
            Assert.Equal(Rows(response, "lstWorkItemsSummaryReport").Count, response.GetProperty("TotalRecordCount").GetInt32());
            // Type 3 rows are keyed by RefId and other types by Id. Module 0 means look for row 1,
            // e.g. Report(2) picks Id 1 and Report(1, 2, ...) picks Id 2. With no match,
            // FirstOrDefault yields a default JsonElement whose ValueKind is Undefined.
            return Rows(response, "lstWorkItemsSummaryReport").FirstOrDefault(r =>
                r.GetProperty(type == 3 ? "RefId" : "Id").GetInt32() == (module == 0 ? 1 : module));
        }

        /// <summary>
        /// A default element would throw on GetProperty, so an absent row counts as 0. For example,
        /// a module with no tickets yet today starts from zero.
        /// </summary>
        static int Count(JsonElement row, string name) => row.ValueKind == JsonValueKind.Undefined ? 0 : row.GetProperty(name).GetInt32();

        [Fact]
        public void WorkItems_SummaryReport_counts_a_new_ticket_of_the_module_and_of_its_PID_type_only()
        {
            // Three baselines are taken: all of module 1, PID type 1 and PID type 2. A default new
            // ticket must raise the first two by one and leave type 2 unchanged.
            int before = Count(Report(1), "New"), ofType1 = Count(Report(1, pidType: 1), "New"), ofType2 = Count(Report(1, pidType: 2), "New");
            NewTicket();
            var row = Report(1);
            Assert.Equal(before + 1, row.GetProperty("New").GetInt32());
            Assert.Equal((ofType1 + 1, ofType2), (Count(Report(1, pidType: 1), "New"), Count(Report(1, pidType: 2), "New")));
            Assert.Equal("Peltabex", row.GetProperty("Remark").GetString());
            // Pending must equal Opening + New − Closed, e.g. 4 + 1 − 2 = 3.
            Assert.Equal(row.GetProperty("Opening").GetInt32() + row.GetProperty("New").GetInt32() - row.GetProperty("Closed").GetInt32(),
                row.GetProperty("Pending").GetInt32());
        }

        [Fact]
        public void Each_Type_of_the_report_fills_its_own_group()
        {
            // A ticket of service type 11 is assigned to employee 101 so that it appears in the
            // ageing (Type 2), category (Type 3) and per-employee effort (Type 4) groups.
            var (id, _) = NewTicket(scType: 11);
            Ok(Post(Ticket, "Save_EP_WorkItem_Assignment", new { WorkItem_Id = id, Assign_to = 101, Assigner_Remark = "", User_Name = "meera", Reason_Id = 1 }));

            var ageing = Report(2);
            Assert.True(ageing.GetProperty("Age01").GetInt32() > 0);
            Assert.Equal(0, ageing.GetProperty("New").GetInt32());

            var categories = Report(3);
            Assert.True(categories.GetProperty("TG").GetInt32() > 0);
            Assert.Equal("Peltabex", categories.GetProperty("RefRemark").GetString());

            // Type 4 is posted directly because it is filtered by employee instead of by customer
            // (Customer_Id 0) and sorted by name. The filter must leave exactly the one row of
            // employee 101.
            var response = Post(Ticket, "WorkItems_SummaryReport", new { FromDate = Today, ToDate = Today, Customer_Id = 0, Emp_Id = 101, Type = 4, Sort_By = "Name" });
            var efforts = Assert.Single(Rows(response, "lstWorkItemsSummaryReport"));
            Assert.Equal("Anil Kumar", efforts.GetProperty("Emp_Name").GetString());
            Assert.True(efforts.GetProperty("Not_Due_Tokens").GetInt32() > 0);
            Assert.True(efforts.GetProperty("Total_Efforts").GetDecimal() >= 2.5m);
        }

        [Fact]
        public void WorkItems_SummaryReport_DrillDown_narrows_by_module_type_and_status()
        {
            // Each pair is (StatusType, SCType_Id) for module 2's drill-down. A ticket of service
            // type 31 raises the counts for filter "3" and "31" but not for "4" or status type 3.
            var filters = new[] { (1, "3"), (1, "31"), (3, "3"), (1, "4") };
            Func<int[]> counts = () => filters.Select(f => Count(Report(1, 2, "WorkItems_SummaryReport_DrillDown", f.Item1, f.Item2), "New")).ToArray();
            int[] before = counts();
            NewTicket(module: 2, scType: 31);
            Assert.Equal(new[] { before[0] + 1, before[1] + 1, before[2], before[3] }, counts());
        }

        [Fact]
        public void WorkItems_Levelwise_Summary_counts_a_new_ticket_under_its_levels()
        {
            Func<int> count = () =>
            {
                var levels = Post(Ticket, "WorkItems_Levelwise_Summary", new { FromDate = Today, ToDate = Today });
                var rows = Rows(levels, "lstWorkItemsLevelwiseSummary");
                Assert.Equal(rows.Count, levels.GetProperty("TotalRecordCount").GetInt32());
                // A ticket of service type 41 is expected under this three-level path.
                // SingleOrDefault gives 0 before any such row exists and fails if the path appears
                // twice.
                return rows.Where(r => r.GetProperty("L1").GetString() == "Peltabex" && r.GetProperty("L2").GetString() == "Upgrade"
                        && r.GetProperty("L3").GetString() == "Version upgrade")
                    .Select(r => r.GetProperty("Token_Count").GetInt32()).SingleOrDefault();
            };
            int before = count();
            NewTicket(scType: 41);
            Assert.Equal(before + 1, count());
        }

        [Fact]
        public void SaveTimeSheet_books_rows_that_GetTimesheet_shows_and_updates_them_by_TS_ID()
        {
            var (id, _) = NewTicket();
            // Assigning the ticket to employee 102 puts it in 102's timesheet, where it shows with
            // TS_ID 0 until time is booked.
            Ok(Post(Ticket, "Save_EP_WorkItem_Assignment", new { WorkItem_Id = id, Assign_to = 102, Assigner_Remark = "", User_Name = "anil", Reason_Id = 1 }));
            Func<JsonElement> row = () => Rows(Post(Ticket, "GetTimesheet", new { Employee_Id = 102, Date = Today, Customer_ID = 1, Module_Id = 0, IS_GENERAL = "N" }),
                "lstTimesheetSummary").Single(r => r.GetProperty("WorkItem_Id").GetInt32() == id);
            Assert.Equal(0, row().GetProperty("TS_ID").GetInt32());

            // TS_ID 0 creates a booking. Saving again with the returned TS_ID replaces the time
            // instead of adding to it, so 1.5 then 2.25 leaves a total of 2.25, not 3.75.
            Ok(Post(Ticket, "SaveTimeSheet", new { lstTimesheet = new[] { new { TS_ID = 0, Employee_Id = 102, WorkItem_Id = id, TS_Date = Today, Time_Spent = 1.5, Remark = "analysis" } } }));
            var booked = row();
            Assert.Equal(1.5m, booked.GetProperty("Time_Spent").GetDecimal());
            Assert.Equal("analysis", booked.GetProperty("TimeRemark").GetString());

            int tsId = booked.GetProperty("TS_ID").GetInt32();
            Ok(Post(Ticket, "SaveTimeSheet", new { lstTimesheet = new[] { new { TS_ID = tsId, Employee_Id = 102, WorkItem_Id = id, TS_Date = Today, Time_Spent = 2.25, Remark = "fix" } } }));
            Assert.Equal(2.25m, row().GetProperty("Time_Spent").GetDecimal());
            Assert.Equal(2.25m, row().GetProperty("TotTimeSpent").GetDecimal());
        }

        [Fact]
        public void VerifyOTP_accepts_the_sent_codes_and_says_which_one_is_wrong()
        {
            // SendOTP for customer 2 fails with GUID 1001 and succeeds with 1002. The codes it
            // stores are then read from Customer_OTP.
            Assert.False(Post(Ticket, "SendOTP", new { Customer_Id = 2, GUID = "1001" }).GetProperty("IsSuccess").GetBoolean());
            Ok(Post(Ticket, "SendOTP", new { Customer_Id = 2, GUID = "1002" }));
            string email = (string)Scalar("SELECT Email_OTP FROM Customer_OTP WHERE Customer_Id = 2");
            string mobile = (string)Scalar("SELECT Mobile_OTP FROM Customer_OTP WHERE Customer_Id = 2");

            // Each wrong code is named in ClientMessage. The correct pair succeeds once and fails
            // on a repeat, so the codes work only once.
            Assert.Equal("Invalid Mobile OTP.", Post(Ticket, "VerifyOTP", new { Customer_Id = 2, Email_OTP = email, Mobile_OTP = "x" }).GetProperty("ClientMessage").GetString());
            Assert.Equal("Invalid Email OTP.", Post(Ticket, "VerifyOTP", new { Customer_Id = 2, Email_OTP = "x", Mobile_OTP = mobile }).GetProperty("ClientMessage").GetString());
            Assert.Equal("Invalid Email and Mobile OTP.", Post(Ticket, "VerifyOTP", new { Customer_Id = 2, Email_OTP = "x", Mobile_OTP = "y" }).GetProperty("ClientMessage").GetString());
            Ok(Post(Ticket, "VerifyOTP", new { Customer_Id = 2, Email_OTP = email, Mobile_OTP = mobile }));
            Assert.False(Post(Ticket, "VerifyOTP", new { Customer_Id = 2, Email_OTP = email, Mobile_OTP = mobile }).GetProperty("IsSuccess").GetBoolean());
        }

        [Fact]
        public void SaveWorkItemFeedback_mails_alert_9_for_a_rating_of_5_and_not_of_3()
        {
            // Two tickets are rated 5 and 3. Only the rating of 5 produces the feedback mail and
            // alert 9; the other gives no mail and a null alert result.
            var (good, goodToken) = NewTicket();
            var (plain, plainToken) = NewTicket();
            var response = Post(Ticket, "SaveWorkItemFeedback", new { Feedback_Id = 0, WorkItem_Id = good, Rating = 5, Comment = "great", UserName = "vik" });
            Ok(response);
            Ok(Post(Ticket, "SaveWorkItemFeedback", new { Feedback_Id = 0, WorkItem_Id = plain, Rating = 3, Comment = "fine", UserName = "vik" }));

            Assert.NotNull(MailWith($"Feedback: Token No {goodToken}"));
            Assert.Equal("Sucess", AlertResult(good, 9));
            Assert.Null(AlertResult(plain, 9));
            Assert.Null(MailWith($"Feedback: Token No {plainToken}"));
            // Data holds '#'-separated text whose second part is the new feedback id, used here to
            // read the stored rating.
            Assert.Equal(5, Convert.ToInt32(Scalar("SELECT Rating FROM WorkItem_Feedback WHERE Feedback_Id = @f",
                ("@f", int.Parse(response.GetProperty("Data").GetString().Split('#')[1])))));
            // Feedback on a ticket id that does not exist fails.
            Assert.False(Post(Ticket, "SaveWorkItemFeedback", new { Feedback_Id = 0, WorkItem_Id = 999999, Rating = 4 }).GetProperty("IsSuccess").GetBoolean());
        }
    }
}

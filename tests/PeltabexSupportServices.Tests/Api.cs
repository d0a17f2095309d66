/*
 * Test helpers that call the running services over HTTP as a client does and inspect what their
 * work leaves behind: rows in the MySQL database and mail files in the run folder's Maildir. Get
 * and Post both end in Read, which throws with the status code and body on a failed reply and
 * otherwise returns a detached JSON root. Post wraps the filter as a JSON string inside objData.
 * NewTicket builds on Post and Ok to create the tickets other tests work on. The assembly
 * attribute runs tests one at a time, since they share one service, database and mail folder, and
 * some compare counts before and after.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using MySqlConnector;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PeltabexSupportServices.Tests
{
    /// <summary>Calls the services as a client does, and reads what their jobs leave behind.</summary>
    public static class Api
    {
        /// <summary>
        /// Paths are joined to this with '/', so an override should have no trailing slash.
        /// </summary>
        public static readonly string BaseUrl = Environment.GetEnvironmentVariable("PELTABEX_URL") ?? "http://127.0.0.1:18080";
        public const string RunFolder = "/tmp/peltabex-run/";
        /// <summary>
        /// One client is shared by every call. The helpers block on .Result, so each call finishes
        /// before the next line runs.
        /// </summary>
        static readonly HttpClient Http = new HttpClient();

        public static JsonElement Get(string service, string pathAndQuery)
        {
            return Read(Raw(service, pathAndQuery));
        }

        /// <summary>Posts the filter as the JSON string objData, the services' request convention.</summary>
        public static JsonElement Post(string service, string operation, object filter)
        {
            // The filter is serialized twice: new { Employee_Id = 101 } becomes
            // {"objData":"{\"Employee_Id\":101}"}. This is the wrapped body with one string member
            // that the contracts expect. Property names keep their C# spelling because no naming
            // policy is set.
            string body = JsonSerializer.Serialize(new { objData = JsonSerializer.Serialize(filter) });
            var content = new StringContent(body, Encoding.UTF8, "application/json");
            return Read(Http.PostAsync($"{BaseUrl}/{service}.svc/{operation}", content).Result);
        }

        public static void Ok(JsonElement response)
        {
            // A failed reply stops the test and shows the service's ClientMessage as the reason.
            Assert.True(response.GetProperty("IsSuccess").GetBoolean(), response.GetProperty("ClientMessage").GetString());
        }

        /// <summary>The rows of a list member; a list the service left null has none.</summary>
        public static List<JsonElement> Rows(JsonElement parent, string name)
        {
            JsonElement list = parent.GetProperty(name);
            // GetProperty throws KeyNotFoundException when the member is absent, so only a member
            // that is present but null gives the empty list.
            return list.ValueKind == JsonValueKind.Null ? new List<JsonElement>() : list.EnumerateArray().ToList();
        }

        /// <summary>Adds a ticket through SaveTicket and returns its WorkItem_Id and Token_No.</summary>
        public static (int Id, int Token) NewTicket(int customer = 1, int module = 1, int scType = 21, int contact = 11)
        {
            var response = Post("TicketService", "SaveTicket", new
            {
                Customer_Id = customer, WorkItem_Id = 0, Module_Id = module, Version = "5.1", WorkItem_Desc = "Invoice print fails",
                Contact_Id = contact, User_Name = "vik", Reported_By = "Vik", PID = 501, How_Reported = 1, Priority_Id = 1,
                SCType_Id = scType, Efforts_Assigned = 2.5, Target_Date = "2099-12-31"
            });
            Ok(response);
            // A Data of the form a-57#b-1234 yields (57, 1234). A part with no '-' or a non-number
            // after it throws.
            string[] data = response.GetProperty("Data").GetString().Split('#');
            return (int.Parse(data[0].Split('-')[1]), int.Parse(data[1].Split('-')[1]));
        }

        /// <summary>Send_Remark of the newest alert of a process for a ticket or patch.</summary>
        public static object AlertResult(int workItem, int process)
        {
            // ExecuteScalar gives null when no row matches, which lets tests assert that no alert
            // was written.
            return Scalar("SELECT Send_Remark FROM Token_Alert WHERE WorkItem_Id = @w AND Process_Id = @p ORDER BY Item_Id DESC LIMIT 1",
                ("@w", workItem), ("@p", process));
        }

        public static HttpResponseMessage Raw(string service, string pathAndQuery)
        {
            return Http.GetAsync($"{BaseUrl}/{service}.svc/{pathAndQuery}").Result;
        }

        static JsonElement Read(HttpResponseMessage response)
        {
            string text = response.Content.ReadAsStringAsync().Result;
            if (!response.IsSuccessStatusCode)
                throw new Exception($"{(int)response.StatusCode}: {text}");
            // Clone copies the element out of the JsonDocument, so the returned value does not
            // depend on that document.
            return JsonDocument.Parse(text).RootElement.Clone();
        }

        public static object Scalar(string sql, params (string, object)[] values)
        {
            // Each query opens its own connection to the local test database and closes it at the
            // end of the method.
            using var conn = new MySqlConnection("Server=127.0.0.1;Port=13306;Database=peltabex;User ID=root;Password=");
            conn.Open();
            using var cmd = new MySqlCommand(sql, conn);
            foreach (var (name, value) in values)
                cmd.Parameters.AddWithValue(name, value);
            return cmd.ExecuteScalar();
        }

        /// <summary>Texts of the mails that reached the mail stand-in, newest last.</summary>
        public static List<string> Mails()
        {
            string folder = Path.Combine(RunFolder, "Maildir", "new");
            if (!Directory.Exists(folder))
                return new List<string>();
            // Sorting by write time puts the newest mail last, so MailWith's LastOrDefault picks
            // the newest match. An absent Maildir means no mail yet, not an error.
            return new DirectoryInfo(folder).GetFiles().OrderBy(f => f.LastWriteTimeUtc)
                .Select(f => File.ReadAllText(f.FullName)).ToList();
        }

        /// <summary>Waits briefly for a mail whose text holds all the given parts.</summary>
        public static string MailWith(params string[] parts)
        {
            // Twenty tries 250 ms apart, about five seconds, give the service time to write the
            // mail. Null means no mail matched, which callers assert against.
            for (int i = 0; i < 20; i++)
            {
                string mail = Mails().LastOrDefault(m => parts.All(m.Contains));
                if (mail != null)
                    return mail;
                Thread.Sleep(250);
            }
            return null;
        }
    }
}

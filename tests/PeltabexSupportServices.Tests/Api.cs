using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using MySqlConnector;

namespace PeltabexSupportServices.Tests
{
    /// <summary>Calls the services as a client does, and reads what their jobs leave behind.</summary>
    public static class Api
    {
        public static readonly string BaseUrl = Environment.GetEnvironmentVariable("PELTABEX_URL") ?? "http://127.0.0.1:18080";
        public const string RunFolder = "/tmp/peltabex-run/";
        static readonly HttpClient Http = new HttpClient();

        public static JsonElement Get(string service, string pathAndQuery)
        {
            return Read(Http.GetAsync($"{BaseUrl}/{service}.svc/{pathAndQuery}").Result);
        }

        /// <summary>Posts the filter as the JSON string objData, the services' request convention.</summary>
        public static JsonElement Post(string service, string operation, object filter)
        {
            string body = JsonSerializer.Serialize(new { objData = JsonSerializer.Serialize(filter) });
            var content = new StringContent(body, Encoding.UTF8, "application/json");
            return Read(Http.PostAsync($"{BaseUrl}/{service}.svc/{operation}", content).Result);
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
            return JsonDocument.Parse(text).RootElement.Clone();
        }

        public static object Scalar(string sql, params (string, object)[] values)
        {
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
            return new DirectoryInfo(folder).GetFiles().OrderBy(f => f.LastWriteTimeUtc)
                .Select(f => File.ReadAllText(f.FullName)).ToList();
        }

        /// <summary>Waits briefly for a mail whose text holds all the given parts.</summary>
        public static string MailWith(params string[] parts)
        {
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

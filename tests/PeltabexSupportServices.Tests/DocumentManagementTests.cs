/*
 * Tests the document service end to end: saving a row, listing it for a ticket or a patch,
 * downloading a file from the upload folder, and deleting rows together with their files. Save
 * posts a row with Sr_No 0 and returns the new Sr_No taken from the reply's Data. The tests write
 * files straight into the run folder's Documents and PatchDocuments folders and check them against
 * what the service does. Ticket documents use entity type 1 with ids from NewTicket, and patch
 * documents use type 2. The other tests use their own fixed entity ids.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json;
using Xunit;
using static PeltabexSupportServices.Tests.Api;

namespace PeltabexSupportServices.Tests
{
    /// <summary>DocumentManagementService: document rows, and the files in the upload folders.</summary>
    public class DocumentManagementTests
    {
        const string Documents = "DocumentManagementService";
        static readonly string DocFolder = Path.Combine(RunFolder, "Documents");
        static readonly string PatchDocFolder = Path.Combine(RunFolder, "PatchDocuments");

        static int Save(int entityType, int entityId, string fileName)
        {
            var response = Post(Documents, "SaveDocument", new { Sr_No = 0, Entity_Type = entityType, Entity_Id = entityId, Remark = "screenshot",
                Original_File_Name = "screen.png", Uploaded_File_Name = fileName, Uploaded_By = "vik", Status = 1, Document_Type = "image" });
            Ok(response);
            // Data ends in '-' and the new number, so a Data ending in "-15" returns 15.
            return int.Parse(response.GetProperty("Data").GetString().Split('-')[1]);
        }

        [Fact]
        public void SaveDocument_adds_a_row_that_getDocuments_lists()
        {
            var (id, _) = NewTicket();
            int srNo = Save(1, id, $"doc-{id}.png");
            var response = Get(Documents, $"getDocuments?Ref_Id={id}&Entity_Type=1");
            Ok(response);
            var document = Assert.Single(Rows(response, "lstDocuments"));
            Assert.Equal(srNo, document.GetProperty("Sr_No").GetInt32());
            Assert.Equal($"doc-{id}.png", document.GetProperty("File_Name").GetString());
            // Ticket documents get a Virtual_URL that ends in the DownloadDocument call for the
            // stored file name.
            Assert.EndsWith($"DownloadDocument?File_Name=doc-{id}.png", document.GetProperty("Virtual_URL").GetString());
            // The same Ref_Id under entity type 2 lists nothing, so the listing filters on both
            // values.
            Assert.Empty(Rows(Get(Documents, $"getDocuments?Ref_Id={id}&Entity_Type=2"), "lstDocuments"));
            // The ticket's detail view must also show the document, matched by Sr_No.
            var single = Post("TicketService", "GetTokenDetails_Single", new { WorkItem_Id = id, Customer_Id = 1, UserName = "vik", Mode = 1 });
            Assert.Equal(srNo, Assert.Single(Rows(single.GetProperty("lstTicketDetailsSummary"), "lstDocumentList")).GetProperty("Sr_No").GetInt32());

            // Saving with the existing Sr_No updates that row: Assert.Single shows no second row
            // is added. The first pass sets the upload date. The second pass sends an empty
            // Upload_Date, and the test expects the earlier date to remain, so an empty date
            // leaves the stored value unchanged.
            foreach (string date in new[] { "2026-05-04 10:00", "" })
            {
                Ok(Post(Documents, "SaveDocument", new { Sr_No = srNo, Entity_Type = 1, Entity_Id = id, Remark = "new remark", Uploaded_File_Name = $"doc-{id}.png",
                    Upload_Date = date }));
                var updated = Assert.Single(Rows(Get(Documents, $"getDocuments?Ref_Id={id}&Entity_Type=1"), "lstDocuments"));
                Assert.Equal("new remark", updated.GetProperty("Remark").GetString());
                Assert.Equal("2026-05-04 10:00", updated.GetProperty("Upload_Date").GetString());
            }
        }

        [Fact]
        public void getPatchDocuments_lists_the_documents_of_a_patch_with_no_download_link()
        {
            int srNo = Save(2, 4242, "release-notes.pdf");
            var response = Get(Documents, "getPatchDocuments?Ref_Id=4242&Entity_Type=2");
            Ok(response);
            var document = Assert.Single(Rows(response, "lstDocuments"));
            Assert.Equal(srNo, document.GetProperty("Sr_No").GetInt32());
            // Patch documents come back with a null Virtual_URL, unlike ticket documents.
            Assert.Equal(JsonValueKind.Null, document.GetProperty("Virtual_URL").ValueKind);
        }

        [Fact]
        public void DownloadDocument_returns_the_file_and_404_for_a_missing_or_climbing_name()
        {
            // The Documents folder must already exist; otherwise WriteAllText throws
            // DirectoryNotFoundException.
            File.WriteAllText(Path.Combine(DocFolder, "download.txt"), "the bytes");
            var found = Raw(Documents, "DownloadDocument?File_Name=download.txt");
            Assert.Equal(HttpStatusCode.OK, found.StatusCode);
            Assert.Equal("the bytes", found.Content.ReadAsStringAsync().Result);

            File.WriteAllText(Path.Combine(RunFolder, "outside.txt"), "secret");
            // "..%2Foutside.txt" decodes to "../outside.txt", a name that climbs out of the
            // document folder to a file that does exist. It must get the same 404 and JSON "File
            // Not Found" fault as a name with no file.
            foreach (string name in new[] { "missing.txt", "..%2Foutside.txt" })
            {
                var response = Raw(Documents, "DownloadDocument?File_Name=" + name);
                Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
                var fault = JsonDocument.Parse(response.Content.ReadAsStringAsync().Result).RootElement;
                Assert.Equal("File Not Found", fault.GetProperty("ErrorMessage").GetString());
            }
        }

        [Fact]
        public void DeleteDocument_removes_the_row_and_the_file_and_a_second_delete_finds_nothing()
        {
            string file = Path.Combine(DocFolder, "delete-me.txt");
            File.WriteAllText(file, "x");
            int srNo = Save(1, 777001, "delete-me.txt");

            var first = Post(Documents, "DeleteDocument", new { Sr_No = srNo, File_Name = "delete-me.txt" });
            Ok(first);
            // The first delete reports one file deleted and removes both the file and the row. The
            // second, identical request answers "File Not Found"; only its message is checked.
            Assert.Equal("1 File Deleted", first.GetProperty("ClientMessage").GetString());
            Assert.False(File.Exists(file));
            Assert.Empty(Rows(Get(Documents, "getDocuments?Ref_Id=777001&Entity_Type=1"), "lstDocuments"));

            var second = Post(Documents, "DeleteDocument", new { Sr_No = srNo, File_Name = "delete-me.txt" });
            Assert.Equal("File Not Found", second.GetProperty("ClientMessage").GetString());
        }

        [Fact]
        public void DeletePatchDocument_removes_the_file_under_the_patch_folder()
        {
            // Patch documents sit under PatchDocuments/<Patch_Name>/. The test creates that folder
            // itself, and the request's Patch_Name selects it.
            string folder = Path.Combine(PatchDocFolder, "Patch_Doc");
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "notes.txt");
            File.WriteAllText(file, "x");
            int srNo = Save(2, 777002, "notes.txt");

            var response = Post(Documents, "DeletePatchDocument", new { Sr_No = srNo, Patch_Id = 777002, Patch_Name = "Patch_Doc", File_Name = "notes.txt" });
            Ok(response);
            Assert.Equal("1 File Deleted", response.GetProperty("ClientMessage").GetString());
            Assert.False(File.Exists(file));
        }
    }
}

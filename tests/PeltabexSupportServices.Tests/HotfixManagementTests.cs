/*
 * Exercises the hotfix service end to end through the shared Api helpers. Each test creates its
 * own patch with NewPatch, which inserts it, reads the generated name back from the list and
 * writes four sample files into the patch's folder. Browse, Submit, Decide and Info wrap the calls
 * the tests repeat. Tests walk the status path Created, Submitted, Approved or Rejected, Released
 * to Deployment and Released, checking list rows, the folder, the zip and its release note, mails
 * and alert results. Fresh patches keep ids apart, but all tests share one patch folder and the
 * service's data.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.Json;
using System.Xml.Linq;
using Xunit;
using static PeltabexSupportServices.Tests.Api;

namespace PeltabexSupportServices.Tests
{
    /// <summary>HotfixManagementService: patches, their folders under PeltabexPatchUploadPatch and their alerts.</summary>
    public class HotfixManagementTests
    {
        const string Hotfix = "HotfixManagementService";
        /// <summary>
        /// Patch folders are expected directly under this directory, named after the patch.
        /// NewPatch writes here and the submit, file and delete tests read from here, so it has to
        /// match where the service looks.
        /// </summary>
        static readonly string PatchFolder = Path.Combine(RunFolder, "Patches");

        /// <summary>Adds a patch by Anil (101) for Meera (102) to approve, with files in its folder.</summary>
        static (int Id, string Name) NewPatch()
        {
            // Patch_Id 0 with Mode 1 creates the patch. The new id comes back as a string in Data,
            // hence the int.Parse below.
            var response = Post(Hotfix, "PatchInsertUpdate", new { Patch_Id = 0, Mode = 1, Remark = "Fix invoice printing", Employee_Id = 101,
                Module_version = "5.1", Patch_Type = 1, AssignTo = 102, Installation_Id = 1 });
            Ok(response);
            int id = int.Parse(response.GetProperty("Data").GetString());
            // The name is read from the list because the service generates it. Assert.Single fails
            // if employee 101's status-1 list holds the new id zero times or more than once.
            string name = Assert.Single(Rows(Post(Hotfix, "GetPatchList", new { Status_Id = 1, Emp_Id = 101 }), "lstPatch"),
                p => p.GetProperty("Patch_Id").GetInt32() == id).GetProperty("Patch_Name").GetString();
            string folder = Path.Combine(PatchFolder, name);
            // These files give submit a layout to pack: one script below Database, two files in
            // one module folder (one nested two levels deep) and one in a second module folder.
            // The file contents are just the relative path.
            foreach (string file in new[] { "Database/Scripts/001_invoice.sql", "Peltabex/Invoice.dll", "Peltabex/bin/Print/Layout.xml", "PeltabexHRM/Payslip.dll" })
            {
                // The parent directories are created first because File.WriteAllText fails when
                // the directory of the target path is missing.
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(folder, file)));
                File.WriteAllText(Path.Combine(folder, file), file);
            }
            return (id, name);
        }

        /// <summary>
        /// Single throws when the id is not in the browse result, so tests that delete a patch
        /// check the list instead of calling Browse.
        /// </summary>
        static JsonElement Browse(int id)
        {
            return Rows(Post(Hotfix, "PatchBrowse", new { Emp_Id = 101, Status_Id = 0, Installation_Id = 0 }), "lstPatch")
                .Single(p => p.GetProperty("Patch_Id").GetInt32() == id);
        }

        /// <summary>
        /// Resends the creation fields with Mode 2 and the generated name, which moves the patch to
        /// Submitted. The delete test expects this same call to fail once the patch is gone.
        /// </summary>
        static JsonElement Submit(int id, string name)
        {
            return Post(Hotfix, "PatchInsertUpdate", new { Patch_Id = id, Mode = 2, Patch_Name = name, Remark = "Fix invoice printing",
                Employee_Id = 101, Module_version = "5.1", Patch_Type = 1, AssignTo = 102, Installation_Id = 1 });
        }

        /// <summary>
        /// Status 4 approves and 3 rejects, as the approval test shows. The decision is made as
        /// employee 102, the AssignTo given in NewPatch.
        /// </summary>
        static JsonElement Decide(int id, int status)
        {
            return Post(Hotfix, "PatchApprove", new { Patch_Id = id, Emp_Id = 102, Status = status, Approval_Remark = "reviewed" });
        }

        static JsonElement Info(int id) => Get(Hotfix, $"GetPatchInfo?Patch_Id={id}");

        [Fact]
        public void PatchInsertUpdate_adds_a_patch_that_the_list_and_browse_show()
        {
            var (id, name) = NewPatch();
            // The generated name is "Patch_" followed by the id, e.g. id 57 gives Patch_57, so a
            // patch's folder and zip names follow from its id.
            Assert.Equal($"Patch_{id}", name);
            var row = Browse(id);
            Assert.Equal("Created", row.GetProperty("Patch_Status").GetString());
            Assert.Equal("Anil Kumar", row.GetProperty("Emp_Name").GetString());
        }

        [Fact]
        public void UpdatePatchDescription_changes_the_remark()
        {
            var (id, _) = NewPatch();
            Ok(Post(Hotfix, "UpdatePatchDescription", new { Patch_Id = id, Remark = "Fix invoice and payslip printing", Employee_Id = 101 }));
            Assert.Equal("Fix invoice and payslip printing", Info(id).GetProperty("Patch_Remark").GetString());
        }

        [Fact]
        public void PatchTokenLink_links_and_unlinks_a_ticket_offered_by_GetTokenLink()
        {
            var (id, _) = NewPatch();
            var (ticket, token) = NewTicket();
            var offered = Post(Hotfix, "GetTokenLink", new { Employee_Id = 101, All = 1 });
            Ok(offered);
            Assert.Contains(Rows(offered, "lstToken"), t => t.GetProperty("WorkItem_Id").GetInt32() == ticket);

            // Status 1 links the ticket and Status 0 unlinks it. While linked, Info lists the
            // token number and browse shows it as text in Token.
            Ok(Post(Hotfix, "PatchTokenLink", new { Patch_Id = id, Token_Id = ticket, Employee_Id = 101, Status = 1 }));
            Assert.Equal(token, Assert.Single(Rows(Info(id), "lstTokendetails")).GetProperty("Token_No").GetInt32());
            Assert.Equal(token.ToString(), Browse(id).GetProperty("Token").GetString());

            Ok(Post(Hotfix, "PatchTokenLink", new { Patch_Id = id, Token_Id = ticket, Employee_Id = 101, Status = 0 }));
            Assert.Empty(Rows(Info(id), "lstTokendetails"));
        }

        [Fact]
        public void AddModulesInPatch_sets_the_modules_that_browse_names()
        {
            var (id, _) = NewPatch();
            // Patch_Id goes as a string and the modules as a comma-separated id list. Browse turns
            // ids 1,2 into the matching module names in the same order.
            Ok(Post(Hotfix, "AddModulesInPatch", new { Patch_Id = id.ToString(), ModuleIDs = "1,2" }));
            Assert.Equal("1,2", Info(id).GetProperty("ModuleIds").GetString());
            Assert.Equal("Peltabex,PeltabexHRM", Browse(id).GetProperty("ModuleName").GetString());
        }

        [Fact]
        public void Submitting_a_patch_packs_its_folder_with_a_release_note_and_mails_alert_10()
        {
            var (id, name) = NewPatch();
            Ok(Submit(id, name));
            Assert.Equal("Submitted", Browse(id).GetProperty("Patch_Status").GetString());
            // Once submitted, the patch is in the approval queue of the assignee 102 but not in
            // that of its creator 101.
            Assert.Contains(Rows(Post(Hotfix, "PatchApproveFilter", new { Emp_Id = 102 }), "lstPatch"), p => p.GetProperty("Patch_Id").GetInt32() == id);
            Assert.DoesNotContain(Rows(Post(Hotfix, "PatchApproveFilter", new { Emp_Id = 101 }), "lstPatch"), p => p.GetProperty("Patch_Id").GetInt32() == id);

            // Submit writes the release note into the patch folder. Database files keep their full
            // relative path in Directory. Application files are grouped under a Module element
            // titled after their top-level folder, and Directory plus Name give the path below
            // that folder, e.g. a file at Peltabex/bin/Print/Layout.xml ends up as
            // bin/Print/Layout.xml. The ordinal sort removes any dependence on the note's file
            // order.
            var note = XDocument.Load(Path.Combine(PatchFolder, name, "PeltabexPatch.xml")).Root;
            Assert.Equal("Database/Scripts/001_invoice.sql", note.Element("Database").Element("File").Attribute("Directory").Value);
            var modules = note.Element("Application").Elements("Module").ToDictionary(m => m.Attribute("Title").Value,
                m => m.Elements("File").Select(f => f.Attribute("Directory").Value + f.Attribute("Name").Value).OrderBy(f => f, System.StringComparer.Ordinal).ToArray());
            Assert.Equal(new[] { "Invoice.dll", "bin/Print/Layout.xml" }, modules["Peltabex"]);
            Assert.Equal(new[] { "Payslip.dll" }, modules["PeltabexHRM"]);

            // The zip is written next to the folder. Entry paths start with the patch name and
            // include the release note as well as nested files.
            using (var zip = ZipFile.OpenRead(Path.Combine(PatchFolder, name + ".zip")))
            {
                var entries = zip.Entries.Select(e => e.FullName).ToList();
                Assert.Contains($"{name}/PeltabexPatch.xml", entries);
                Assert.Contains($"{name}/Peltabex/bin/Print/Layout.xml", entries);
            }
            // The submit mail goes to the assignee, and alert 10 is recorded against the patch id.
            string mail = MailWith($"Patch submitted: {name}");
            Assert.Contains("To: meera@dordezo.example", mail);
            Assert.Equal("Sucess", AlertResult(id, 10));
        }

        [Fact]
        public void PatchApprove_approves_with_alert_12_or_rejects_with_alert_13()
        {
            var (approved, approvedName) = NewPatch();
            Ok(Submit(approved, approvedName));
            // Before the decision, the approver's data call returns exactly this one patch.
            var data = Post(Hotfix, "PatchApproveData", new { Patch_Id = approved, Emp_Id = 102 });
            Assert.Equal(approvedName, Assert.Single(Rows(data, "lstPatch")).GetProperty("Patch_Name").GetString());
            Ok(Decide(approved, 4));
            Assert.Equal("Approved", Browse(approved).GetProperty("Patch_Status").GetString());
            Assert.NotNull(MailWith($"Patch approved: {approvedName}"));
            Assert.Equal("Sucess", AlertResult(approved, 12));

            var (rejected, rejectedName) = NewPatch();
            Ok(Submit(rejected, rejectedName));
            Ok(Decide(rejected, 3));
            Assert.Equal("Rejected", Browse(rejected).GetProperty("Patch_Status").GetString());
            Assert.NotNull(MailWith($"Patch rejected: {rejectedName}"));
            Assert.Equal("Sucess", AlertResult(rejected, 13));
        }

        [Fact]
        public void CancelPatch_cancels_the_patch()
        {
            var (id, _) = NewPatch();
            Ok(Post(Hotfix, "CancelPatch", new { Patch_Id = id, Emp_Id = 101, Status = 7 }));
            Assert.Equal("Cancelled", Browse(id).GetProperty("Patch_Status").GetString());
        }

        [Fact]
        public void An_approved_patch_released_to_deployment_and_then_to_a_server_shows_in_the_release_data()
        {
            var (id, name) = NewPatch();
            Ok(Submit(id, name));
            Ok(Decide(id, 4));
            // Releasing an approved patch to deployment sets the status shown below, sends its
            // mail and records alert 11.
            Ok(Post(Hotfix, "PatchReleaseToDeployment", new { Patch_Id = id, Installation_Id = 1, Employee_Id = 101 }));
            Assert.Equal("Released to Deployment", Browse(id).GetProperty("Patch_Status").GetString());
            Assert.NotNull(MailWith($"Patch released to deployment: {name}"));
            Assert.Equal("Sucess", AlertResult(id, 11));

            // A release for installation 1 shows in the per-patch release data (DisplayType 1) as
            // test server released, live server pending, with the approver's name. DisplayType 2
            // filters by installation, so installation 1 lists the patch and installation 2 is
            // still empty.
            Ok(Post(Hotfix, "PatchRelease", new { Installation_Id = 1, Patch_Id = id, Approved_By = 102 }));
            var release = Assert.Single(Rows(Post(Hotfix, "GetPatchReleaseData", new { DisplayType = 1, TypeId = id }), "lstPatch"));
            Assert.Equal("Released", release.GetProperty("Test_Server_Status").GetString());
            Assert.Equal("Pending", release.GetProperty("Live_Server_Status").GetString());
            Assert.Equal("Meera Joshi", release.GetProperty("Test_Approved_By").GetString());
            Assert.Contains(Rows(Post(Hotfix, "GetPatchReleaseData", new { DisplayType = 2, TypeId = 1 }), "lstPatch"), p => p.GetProperty("Patch_Id").GetInt32() == id);
            Assert.Empty(Rows(Post(Hotfix, "GetPatchReleaseData", new { DisplayType = 2, TypeId = 2 }), "lstPatch"));

            // Releasing to installation 2 as well moves the patch as a whole to Released.
            Ok(Post(Hotfix, "PatchRelease", new { Installation_Id = 2, Patch_Id = id, Approved_By = 102 }));
            Assert.Equal("Released", Browse(id).GetProperty("Patch_Status").GetString());

            // The filter data wraps its lists in Result. The test expects two client rows there
            // and the released patch among the patches.
            var filters = Get(Hotfix, "GetPatchReleaseFilterData");
            Ok(filters);
            Assert.Contains(Rows(filters.GetProperty("Result"), "lstPatch"), p => p.GetProperty("Patch_Id").GetInt32() == id);
            Assert.Equal(2, Rows(filters.GetProperty("Result"), "lstClient").Count);
        }

        [Fact]
        public void GetPatchInfo_lists_the_files_and_FileDelete_removes_one_but_nothing_outside_the_patch_folder()
        {
            var (id, name) = NewPatch();
            var info = Info(id);
            Ok(info);
            Assert.Equal(102, info.GetProperty("AssignTo").GetInt32());
            // StrFileInfo is one string of relative paths joined by '@', each with a leading '/'.
            Assert.Contains("/Peltabex/bin/Print/Layout.xml", info.GetProperty("StrFileInfo").GetString().Split('@'));

            // FileDelete takes the patch name and a path relative to the patch folder. Its
            // response carries the refreshed StrFileInfo without the deleted file.
            var deleted = Get(Hotfix, $"FileDelete?Patch_Name={name}&FilePath=Peltabex/bin/Print/Layout.xml");
            Ok(deleted);
            Assert.False(File.Exists(Path.Combine(PatchFolder, name, "Peltabex/bin/Print/Layout.xml")));
            Assert.DoesNotContain("/Peltabex/bin/Print/Layout.xml", deleted.GetProperty("StrFileInfo").GetString().Split('@'));

            // keep.txt lies in RunFolder, two levels above RunFolder/Patches/name, so
            // ../../keep.txt resolves to it. The service must report failure and leave the file in
            // place.
            File.WriteAllText(Path.Combine(RunFolder, "keep.txt"), "x");
            var outside = Get(Hotfix, $"FileDelete?Patch_Name={name}&FilePath=../../keep.txt");
            Assert.False(outside.GetProperty("IsSuccess").GetBoolean());
            Assert.True(File.Exists(Path.Combine(RunFolder, "keep.txt")));
        }

        [Fact]
        public void PatchDelete_takes_the_patch_out_of_the_list_and_a_second_delete_or_a_submit_fails()
        {
            var (id, name) = NewPatch();
            // After a delete, the list called with Status_Id 0 and Emp_Id 0 no longer holds the
            // id, and a second delete fails.
            Ok(Post(Hotfix, "PatchDelete", new { Patch_Id = id, Employee_Id = 101 }));
            Assert.DoesNotContain(Rows(Post(Hotfix, "GetPatchList", new { Status_Id = 0, Emp_Id = 0 }), "lstPatch"), p => p.GetProperty("Patch_Id").GetInt32() == id);
            Assert.False(Post(Hotfix, "PatchDelete", new { Patch_Id = id, Employee_Id = 101 }).GetProperty("IsSuccess").GetBoolean());

            // Submitting the deleted patch fails without writing a zip or recording alert 10, so
            // AlertResult gives null.
            Assert.False(Submit(id, name).GetProperty("IsSuccess").GetBoolean());
            Assert.False(File.Exists(Path.Combine(PatchFolder, name + ".zip")));
            Assert.Null(AlertResult(id, 10));
        }
    }
}

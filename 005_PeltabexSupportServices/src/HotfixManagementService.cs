using System;
using System.Linq;
using System.Text;
using BusinessLogicLayer;
using WebConfigurationManager = System.Web.Configuration.WebConfigurationManager;
using System.IO;
using System.Net.Mail;
using System.Net;
using System.Xml;
using System.Data;
using System.IO.Compression;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Runtime.Serialization.Json;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Configuration;
using FensaTro;
using PeltabexSupportServicesResponse;
using FensaTro.HotfixManagement;

using PeltabexSupportServices.App_Code;
namespace PeltabexSupportServices
{
    /// <summary>
    /// Service implementation whose response-returning methods each wrap their work in try/catch
    /// and report a failure through IsSuccess false and ClientMessage instead of throwing;
    /// PatchUpload is the public method that lets exceptions escape, and its callers in this class
    /// catch them.
    /// </summary>
    public class HotfixManagementService : IHotfixManagementService
    {
        [ThreadStatic]
        public static string strfilelist;

        /// <summary>
        /// Runs on every service instance creation and overwrites the shared static connection
        /// string each time, so each method below sees the configured database.
        /// </summary>
        public HotfixManagementService()
        {
            // The named connection string lookup returns null when the entry is missing from
            // configuration, and ToString on it then throws NullReferenceException, failing
            // construction before any method can run.
            DBConnectionBL.SetConnectionString = ConfigurationManager.ConnectionStrings["PeltabexSupportString"].ToString();
        }

        /// <summary>
        /// Builds one mail from the first row of dtEmailData (columns Email_To, Email_CC,
        /// Email_Subject, Email_Text, Item_Id), sends it over SMTP, and records the outcome against
        /// that row's Item_Id through TokenAlertUpdate: a fixed success text after sending, or the
        /// exception message on failure. Later rows are ignored, and errors inside the try do not
        /// reach the caller, so patch operations that call this still report their own result.
        /// </summary>
        public void SendEmail(DataTable dtEmailData, string Username)
        {
            
            // Created before the try so the catch block can use it to record the failure text.
            TicketBL objBL = new TicketBL();
            try
            {
                // Progress lines are written through Logger with the Exception log type, one
                // before building the message and one for each address field.
                Logger objLogger = new Logger();             
                objLogger.Log(LogType.Exception, "Start");
                // The recipient field is a comma-separated list, and trailing commas are trimmed
                // so the list ends on an address; for example "A,B," becomes "A,B", which the
                // MailMessage string constructor accepts as two recipients.
                string toMail = dtEmailData.Rows[0]["Email_To"].ToString();
                toMail = toMail.TrimEnd(',');
                objLogger.Log(LogType.Exception, "To: " + toMail.ToString());

                // The sender is the same account that authenticates at the SMTP server below,
                // taken from EmailConstants.
                string fromMail = EmailConstants.Email_Id;                
                objLogger.Log(LogType.Exception, "from: " + fromMail.ToString());
                // CC is trimmed the same way as the recipient list; an all-comma value trims down
                // to an empty string and then skips the CC step.
                string ccMail = dtEmailData.Rows[0]["Email_CC"].ToString();
                ccMail = ccMail.TrimEnd(',');
                objLogger.Log(LogType.Exception, "CCMail: " + ccMail.ToString());

                // The string constructor parses both addresses; an empty recipient list raises
                // ArgumentException and a malformed one raises FormatException, and both land in
                // the catch below where the error text is recorded for the item.
                MailMessage mail = new MailMessage(fromMail, toMail);
                mail.Subject = dtEmailData.Rows[0]["Email_Subject"].ToString();
                mail.Body = dtEmailData.Rows[0]["Email_Text"].ToString();
                // MailAddressCollection.Add throws on an empty string, so CC is added only when
                // something is left after trimming.
                if (!string.IsNullOrEmpty(ccMail))
                {
                    mail.CC.Add(ccMail);
                }
                // The body text is sent as UTF-8 HTML, so markup in Email_Text is rendered by the
                // mail client instead of shown as text.
                mail.BodyEncoding = Encoding.UTF8;
                mail.IsBodyHtml = true;

                // Server name and port come from EmailConstants; the connection is made without
                // SSL.
                SmtpClient smtp = new SmtpClient(EmailConstants.Server_Name, EmailConstants.Server_Port);
                NetworkCredential NetworkCred = new NetworkCredential(EmailConstants.Email_Id, EmailConstants.Password);
                smtp.EnableSsl = false;
                // UseDefaultCredentials is set to false before Credentials is assigned, because
                // the SmtpClient setter for UseDefaultCredentials replaces the credentials;
                // reversing the two lines would drop the account set on the next line.
                smtp.UseDefaultCredentials = false;
                smtp.Credentials = NetworkCred;
                // Send is synchronous; SmtpException or any other failure skips the success update
                // and goes to the catch.
                smtp.Send(mail);
                // The success text is written only after Send returned, and Item_Id is read from
                // the same first row used for the message.
                objBL.TokenAlertUpdate(Convert.ToInt32(dtEmailData.Rows[0]["Item_Id"]), "Sucess", Username);
            }
            catch (Exception ex)
            {
                // The guard covers the cases where the table itself was the failure: with a null
                // table or no rows the exception came from Rows[0], and nothing is recorded.
                // TokenAlertUpdate here is outside any try, so an exception from it propagates to
                // the caller.
                if (dtEmailData != null && dtEmailData.Rows.Count > 0)
                {
                    objBL.TokenAlertUpdate(Convert.ToInt32(dtEmailData.Rows[0]["Item_Id"]), ex.Message, Username);
                }
            }
           
        }
        /// <summary>
        /// Creates or updates a patch record from JSON; when Mode is 2 it also builds the patch zip
        /// and manifest and sends the alert mail with process id 10, then converts the business
        /// layer's '#'-delimited result into the response.
        /// </summary>
        public BaseResponse        PatchInsertUpdate(string objData)
        {
            BaseResponse oResponse = new BaseResponse();

            // Stays empty when deserialization fails, though the catch path does not read it.
            string _res = "";
            try
            {
                // The JSON text is turned into UTF-16LE bytes; DataContractJsonSerializer detects
                // UTF-16 from the byte pattern, so this matches how ReadObject reads the stream.
                // Every method below that takes objData uses the same step.
                using (MemoryStream stream = new MemoryStream(System.Text.Encoding.Unicode.GetBytes(objData)))
                {
                    // Malformed JSON or a shape that does not match the request type raises
                    // SerializationException from ReadObject, which the catch turns into a failure
                    // response with the serializer's message.
                    System.Runtime.Serialization.Json.DataContractJsonSerializer deserializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof (FensaTro.HotfixManagement.PatchInsertUpdate));
                    FensaTro.HotfixManagement.PatchInsertUpdate oData = (FensaTro.HotfixManagement.PatchInsertUpdate)deserializer.ReadObject(stream);
                    HotfixManagementBL objBL = new HotfixManagementBL();
                    // The business result is a '#'-separated string: first field a number whose
                    // positive value means success, second field returned as Data, third field the
                    // failure message.
                    _res = objBL.PatchInsertUpdate(oData);
                    TicketBL objEmailBL = new TicketBL();
                    // This check runs before the result is parsed, so any non-empty result starts
                    // the upload and mail in mode 2, whatever number its first field holds.
                    if (oData.Mode == 2 && !string.IsNullOrEmpty(_res))
                    {
                        // If building the manifest or zip throws, the mail and the result parsing
                        // below are skipped and the response reports the exception text, even
                        // though the database call above has already returned.
                        PatchUpload(oData.Patch_Name);
                        // The filter names the patch as the work item; Process_Id 10 picks the
                        // alert rows used for this operation, while the approval and deployment
                        // methods pass other ids.
                        EmailFilters objEmailFilters = new EmailFilters();
                        objEmailFilters.WorkItem_Id = oData.Patch_Id;
                        objEmailFilters.Process_Id = 10;
                        objEmailFilters.Ref_Id = 0;
                        objEmailFilters.Email_From = "support@helpdesk.example";
                        // Employee_Id is passed as the user name both for the alert lookup and for
                        // the TokenAlertUpdate audit inside SendEmail.
                        objEmailFilters.UserName = oData.Employee_Id.ToString();
                        DataTable dtTokenEmailData = objEmailBL.EmailTokenAlert(objEmailFilters);
                        // SendEmail catches its own send failures, so a mail problem normally does
                        // not turn this response into a failure.
                        SendEmail(dtTokenEmailData, oData.Employee_Id.ToString());
                    }

                    string[] objarray = new string[0];
                    // Example: "5#abc#" gives IsSuccess true, ClientMessage "Success" and Data
                    // "abc"; "0#abc#Exists" gives IsSuccess false with ClientMessage "Exists". A
                    // result without a numeric first field throws FormatException, and a failing
                    // result without a third field throws IndexOutOfRangeException; both end in
                    // the catch.
                    objarray = _res.Split('#');
                    oResponse.IsSuccess = Convert.ToInt32(objarray[0]) > 0 ? true : false;
                    // On success the third field is not read, so a success result needs only two
                    // fields.
                    oResponse.ClientMessage = Convert.ToInt32(objarray[0]) > 0 ? "Success" : Convert.ToString(objarray[2]);
                    oResponse.Data = Convert.ToString(objarray[1]);
                }

            }
            catch (Exception ex)
            {
                // Any exception above, from deserialization, the database, the upload or parsing,
                // ends here; Data stays unset.
                oResponse.IsSuccess = false;
                oResponse.ClientMessage = ex.Message;
            }
            
            return oResponse;
        }

        /// <summary>
        /// Deserializes a PatchDetails filter and returns the business layer's patch list; success
        /// only means no exception was thrown, so an empty list is still a success.
        /// </summary>
        public PatchListResponse                            GetPatchList(string objData)
        {
            PatchListResponse oResponse = new PatchListResponse();
            try
            {
                using (MemoryStream stream = new MemoryStream(System.Text.Encoding.Unicode.GetBytes(objData)))
                {
                    System.Runtime.Serialization.Json.DataContractJsonSerializer deserializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(FensaTro.HotfixManagement.PatchDetails));
                    FensaTro.HotfixManagement.PatchDetails oData = (FensaTro.HotfixManagement.PatchDetails)deserializer.ReadObject(stream);
                    HotfixManagementBL objBL = new HotfixManagementBL();
                    // The list object is taken as returned; if the business layer returns null,
                    // lstPatch is null with IsSuccess true.
                    oResponse.lstPatch = objBL.GetPatchList(oData);
                    oResponse.IsSuccess = true;
                    oResponse.ClientMessage = "Success";
                }

            }
            catch (Exception ex)
            {
                oResponse.IsSuccess = false;
                oResponse.ClientMessage = ex.Message;
            }
            return oResponse;
        }
        /// <summary>
        /// Deserializes TokenDetails and returns the tokens the business layer links to it, with
        /// the same success rule as GetPatchList.
        /// </summary>
        public TokenDetailsResponse                          GetTokenLink(string objData)
        {
            TokenDetailsResponse oResponse = new TokenDetailsResponse();            
            try
            {
                using (MemoryStream stream = new MemoryStream(System.Text.Encoding.Unicode.GetBytes(objData)))
                {
                    System.Runtime.Serialization.Json.DataContractJsonSerializer deserializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(FensaTro.HotfixManagement.TokenDetails));
                    FensaTro.HotfixManagement.TokenDetails oData = (FensaTro.HotfixManagement.TokenDetails)deserializer.ReadObject(stream);
                    HotfixManagementBL objBL = new HotfixManagementBL();
                    oResponse.lstToken = objBL.GetTokenLink(oData);                    
                    oResponse.IsSuccess = true;
                    oResponse.ClientMessage = "Success";
                }

            }
            catch (Exception ex)
            {
                oResponse.IsSuccess = false;
                oResponse.ClientMessage = ex.Message;
            }            
            return oResponse;
        }
        /// <summary>
        /// Links tokens to a patch; the response is marked successful whenever the business call
        /// and split complete, because the returned string's fields are not inspected here.
        /// </summary>
        public BaseResponse                              PatchTokenLink(string objData)
        {
            BaseResponse oResponse = new BaseResponse();
            
            string _res = "";
            try
            {
                using (MemoryStream stream = new MemoryStream(System.Text.Encoding.Unicode.GetBytes(objData)))
                {
                    System.Runtime.Serialization.Json.DataContractJsonSerializer deserializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(FensaTro.HotfixManagement.PatchTokenLink));
                    FensaTro.HotfixManagement.PatchTokenLink oData = (FensaTro.HotfixManagement.PatchTokenLink)deserializer.ReadObject(stream);
                    HotfixManagementBL objBL = new HotfixManagementBL();
                    // A null return from the business layer makes Split throw
                    // NullReferenceException, which the catch reports as a failure.
                    _res = objBL.PatchTokenLink(oData);
                    string[] objarray = new string[0];
                    objarray = _res.Split('#');
                    oResponse.IsSuccess = true;
                    oResponse.ClientMessage = "Success";                    
                }

            }
            catch (Exception ex)
            {
                oResponse.IsSuccess = false;
                oResponse.ClientMessage = ex.Message;
            }

            return oResponse;
        }

        /// <summary>
        /// Deletes a patch record; the request is read with the PatchTokenLink contract, so the
        /// JSON must carry the fields of that type, and the result is interpreted with the same
        /// three-field rule as PatchInsertUpdate.
        /// </summary>
        public BaseResponse                         PatchDelete(string objData)
        {
            BaseResponse oResponse = new BaseResponse();

            string _res = "";
            try
            {
                using (MemoryStream stream = new MemoryStream(System.Text.Encoding.Unicode.GetBytes(objData)))
                {
                    System.Runtime.Serialization.Json.DataContractJsonSerializer deserializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(FensaTro.HotfixManagement.PatchTokenLink));
                    FensaTro.HotfixManagement.PatchTokenLink oData = (FensaTro.HotfixManagement.PatchTokenLink)deserializer.ReadObject(stream);
                    HotfixManagementBL objBL = new HotfixManagementBL();
                    _res = objBL.PatchDelete(oData);
                    string[] objarray = new string[0];
                    objarray = _res.Split('#');
                    // Example: "1#7#" reports success with Data "7"; "-1#7#Not allowed" reports
                    // failure with ClientMessage "Not allowed".
                    oResponse.IsSuccess = Convert.ToInt32(objarray[0]) > 0 ? true : false;
                    oResponse.ClientMessage = Convert.ToInt32(objarray[0]) > 0 ? "Success" : Convert.ToString(objarray[2]);
                    oResponse.Data = Convert.ToString(objarray[1]);
                }

            }
            catch (Exception ex)
            {
                oResponse.IsSuccess = false;
                oResponse.ClientMessage = ex.Message;
            }

            return oResponse;
        }

        /// <summary>
        /// Writes a manifest XML file into the patch folder listing its database scripts and the
        /// files of each recognised module folder, then zips the whole folder next to it. Directory
        /// and file errors propagate to the caller; PatchInsertUpdate is the caller shown here.
        /// </summary>
        public void PatchUpload(string PatchName)
        {
            // The upload root from configuration is joined to names by plain string concatenation,
            // so it must end with a directory separator; for example "D:\Patches" with patch "P1"
            // would give "D:\PatchesP1" instead of "D:\Patches\P1".
            string strFilePath = System.Configuration.ConfigurationManager.AppSettings["PeltabexPatchUploadPatch"];
            // The name must be a single path segment: "P1" passes, while "..\P1" or "a\P1" differ
            // from their GetFileName result and are rejected. "." and ".." pass the GetFileName
            // comparison, so they are rejected by name.
            if (PatchName != Path.GetFileName(PatchName) || PatchName == "." || PatchName == "..")
            {
                throw new ArgumentException("Invalid patch name.");
            }
            // With root "D:\Patches\" and name "P1" the folder is "D:\Patches\P1" and the archive
            // is "D:\Patches\P1.zip", a sibling of the folder, so the archive is not inside the
            // directory being zipped.
            string strPatchName = PatchName + ".zip";
            string StrTemporaryPath = strFilePath + PatchName;
            string StrZippath = strFilePath + strPatchName;
            // Use XmlWriter for writing documents in XML.
            if (File.Exists(StrTemporaryPath + Path.DirectorySeparatorChar + "PeltabexPatch.xml"))
            {
                // Removes a manifest left by an earlier upload of the same patch before the writer
                // creates the new one in the same place.
                File.Delete(StrTemporaryPath + Path.DirectorySeparatorChar + "PeltabexPatch.xml");
            }
            // XmlWriter.Create throws DirectoryNotFoundException when the patch folder does not
            // exist; that happens outside the inner try, so it propagates without the console
            // line. Disposal at the end of the using block flushes the file to disk before the
            // folder is zipped.
            using (XmlWriter writer = XmlWriter.Create(StrTemporaryPath + Path.DirectorySeparatorChar + "PeltabexPatch.xml"))
            {
                try
                {
                    // The root element is never closed explicitly; the writer closes any open
                    // elements when it is disposed at the end of the using block.
                    writer.WriteStartElement("PeltabexReleaseNote");

                    // Despite the variable name, these are full paths of the immediate subfolders
                    // of the patch folder; each is matched against the module names below.
                    string[] textfiles = Directory.GetDirectories(strFilePath + PatchName);
                    string[] files1 = Directory.GetFiles(strFilePath + PatchName);
                    string content1 = string.Join(Environment.NewLine, files1);
                    // The Database element is written only when a Database\Scripts folder exists,
                    // and it comes before Application in the manifest.
                    if (Directory.Exists(strFilePath + PatchName + Path.DirectorySeparatorChar + "Database" + Path.DirectorySeparatorChar + "Scripts"))
                    {
                        writer.WriteStartElement("Database");
                        // Only files directly inside Scripts are listed; files in folders below
                        // Scripts are not scanned here.
                        string[] sqlFile = Directory.GetFiles(strFilePath + PatchName + Path.DirectorySeparatorChar + "Database" + Path.DirectorySeparatorChar + "Scripts");
                        for (int j = 0; j < sqlFile.Length; j++)
                        {
                            writer.WriteStartElement("File");
                            // The Directory attribute here keeps the file name and the path below
                            // the patch folder, e.g. "D:\Patches\P1\Database\Scripts\a.sql" gives
                            // Directory "Database\Scripts\a.sql" and Name "a.sql", unlike module
                            // files whose Directory omits the name.
                            string gt1 = sqlFile[j].Replace(strFilePath + PatchName + Path.DirectorySeparatorChar, "");
                            string strfilename1 = System.IO.Path.GetFileName(sqlFile[j]);
                            writer.WriteAttributeString("Name", strfilename1);
                            writer.WriteAttributeString("Directory", gt1);
                            writer.WriteEndElement();
                        }
                        // Closes Database so the Application element below becomes its sibling
                        // under the root.
                        writer.WriteEndElement();
                    }
                    // Application is always written, and stays empty when no subfolder name
                    // matches a case.
                    writer.WriteStartElement("Application");
                    for (int k = 0; k < textfiles.Length; k++)
                    {
                        // Stripping the patch folder prefix leaves the bare subfolder name, e.g.
                        // "D:\Patches\P1\M" becomes "M", which is then compared against the case
                        // labels.
                        string kt = textfiles[k].ToString().Replace(strFilePath + PatchName + Path.DirectorySeparatorChar, "");
                        // Database is handled above; subfolders whose names match no case label
                        // are skipped without an entry, since the switch has no default.
                        if (kt != "Database")
                        {
                            // String switch matching is exact and case-sensitive, so a folder
                            // whose name differs from a label only in letter case is left out of
                            // the manifest, though it is still zipped.
                            switch (kt)
                            {
                                // Each case lists one module folder: it clears the shared buffer,
                                // opens a Module element titled with the folder name, adds the
                                // files directly in the folder, lets DirSearch add files from
                                // every nested subfolder, then writes one File element per
                                // collected path and closes the Module. Apart from the folder name
                                // and title text the following cases take the same steps.
                                case "Peltabex":
                                    {
                                        // The thread-static buffer may still hold paths from an
                                        // earlier case or from GetPatchInfo or FileDelete run
                                        // earlier on this thread, so it is cleared before this
                                        // module is scanned.
                                        strfilelist = "";
                                        writer.WriteStartElement("Module");
                                        writer.WriteAttributeString("Title", "Peltabex");
                                        // DirSearch only collects files inside subfolders, so the
                                        // files lying directly in the module folder must be added
                                        // here first; without this step they would be missing from
                                        // the manifest.
                                        string[] modulefiles = Directory.GetFiles(strFilePath + PatchName + Path.DirectorySeparatorChar + "Peltabex");
                                        for (int b = 0; b < modulefiles.Length; b++)
                                        {
                                            // Each path is preceded by '@', e.g. two files give
                                            // "@D:\Patches\P1\M\a.dll@D:\Patches\P1\M\b.dll"; a
                                            // path containing '@' is therefore split into pieces
                                            // later.
                                            strfilelist = strfilelist + "@" + modulefiles[b];
                                        }
                                        // Appends, in the same '@' format, every file found in
                                        // subfolders at any depth below the module folder.
                                        DirSearch(strFilePath + PatchName + Path.DirectorySeparatorChar + "Peltabex");
                                        string[] strarrayfilelist = new string[0];
                                        // Because the text begins with '@', the first element is
                                        // always empty: "@x@y" splits into "", "x" and "y".
                                        strarrayfilelist = strfilelist.Split('@');
                                        for (int a = 0; a < strarrayfilelist.Length; a++)
                                        {
                                            string filenamr = strarrayfilelist[a];
                                            // Skips the empty leading element and any empty piece,
                                            // so only real paths become File elements.
                                            if (!string.IsNullOrEmpty(filenamr))
                                            {
                                                // Removing the file name leaves the folder path with
                                                // its trailing separator:
                                                // "D:\Patches\P1\M\bin\b.dll" gives
                                                // "D:\Patches\P1\M\bin\".
                                                string dtr = filenamr.Replace(Path.GetFileName(filenamr), "");
                                                writer.WriteStartElement("File");
                                                writer.WriteAttributeString("Name", Path.GetFileName(filenamr));
                                                // Dropping the module prefix leaves the path
                                                // relative to the module folder:
                                                // "D:\Patches\P1\M\bin\" becomes "bin\", and a file
                                                // lying directly in the module folder gets an empty
                                                // Directory.
                                                writer.WriteAttributeString("Directory", dtr.Replace(strFilePath + PatchName + Path.DirectorySeparatorChar + "Peltabex" + Path.DirectorySeparatorChar, ""));
                                                writer.WriteEndElement();
                                            }

                                        }
                                        // Closes this Module element; without it the next matched
                                        // module would be written inside this one.
                                        writer.WriteEndElement();
                                        // The buffer is cleared again after use so the next case,
                                        // or the next scan on this thread, does not see these
                                        // paths.
                                        strfilelist = "";
                                        break;
                                    }
                                // Order of File elements: first the files lying directly in the
                                // module folder, then, for each subfolder in the order the file
                                // system returns them, its own files followed by those of its
                                // subfolders, depth first.
                                case "PeltabexEngineering":
                                    {
                                        strfilelist = "";
                                        writer.WriteStartElement("Module");
                                        writer.WriteAttributeString("Title", "PeltabexEngineering");
                                        string[] modulefiles = Directory.GetFiles(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexEngineering");
                                        for (int b = 0; b < modulefiles.Length; b++)
                                        {
                                            strfilelist = strfilelist + "@" + modulefiles[b];
                                        }
                                        DirSearch(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexEngineering");
                                        string[] strarrayfilelist = new string[0];
                                        strarrayfilelist = strfilelist.Split('@');
                                        for (int a = 0; a < strarrayfilelist.Length; a++)
                                        {
                                            string filenamr = strarrayfilelist[a];
                                            if (!string.IsNullOrEmpty(filenamr))
                                            {
                                                string dtr = filenamr.Replace(Path.GetFileName(filenamr), "");
                                                writer.WriteStartElement("File");
                                                writer.WriteAttributeString("Name", Path.GetFileName(filenamr));
                                                writer.WriteAttributeString("Directory", dtr.Replace(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexEngineering" + Path.DirectorySeparatorChar, ""));
                                                writer.WriteEndElement();
                                            }

                                        }
                                        writer.WriteEndElement();
                                        strfilelist = "";
                                        break;
                                    }
                                // Nested example for this module:
                                // "D:\Patches\P1\M\bin\roslyn\c.dll" yields Name "c.dll" and
                                // Directory "bin\roslyn\", keeping every level below the module
                                // folder.
                                case "PeltabexCustomerPortal":
                                    {
                                        strfilelist = "";
                                        writer.WriteStartElement("Module");
                                        writer.WriteAttributeString("Title", "PeltabexCustomerPortal");
                                        string[] modulefiles = Directory.GetFiles(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexCustomerPortal");
                                        for (int b = 0; b < modulefiles.Length; b++)
                                        {
                                            strfilelist = strfilelist + "@" + modulefiles[b];
                                        }
                                        DirSearch(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexCustomerPortal");
                                        string[] strarrayfilelist = new string[0];
                                        strarrayfilelist = strfilelist.Split('@');
                                        for (int a = 0; a < strarrayfilelist.Length; a++)
                                        {
                                            string filenamr = strarrayfilelist[a];
                                            if (!string.IsNullOrEmpty(filenamr))
                                            {
                                                string dtr = filenamr.Replace(Path.GetFileName(filenamr), "");
                                                writer.WriteStartElement("File");
                                                writer.WriteAttributeString("Name", Path.GetFileName(filenamr));
                                                writer.WriteAttributeString("Directory", dtr.Replace(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexCustomerPortal" + Path.DirectorySeparatorChar, ""));
                                                writer.WriteEndElement();
                                            }

                                        }
                                        writer.WriteEndElement();
                                        strfilelist = "";
                                        break;
                                    }
                                // A module folder that contains no files at any depth still yields
                                // a Module element, just without File children.
                                case "PeltabexMarketing":
                                    {
                                        strfilelist = "";
                                        writer.WriteStartElement("Module");
                                        writer.WriteAttributeString("Title", "PeltabexMarketing");
                                        string[] modulefiles = Directory.GetFiles(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexMarketing");
                                        for (int b = 0; b < modulefiles.Length; b++)
                                        {
                                            strfilelist = strfilelist + "@" + modulefiles[b];
                                        }
                                        DirSearch(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexMarketing");
                                        string[] strarrayfilelist = new string[0];
                                        strarrayfilelist = strfilelist.Split('@');
                                        for (int a = 0; a < strarrayfilelist.Length; a++)
                                        {
                                            string filenamr = strarrayfilelist[a];
                                            if (!string.IsNullOrEmpty(filenamr))
                                            {
                                                string dtr = filenamr.Replace(Path.GetFileName(filenamr), "");
                                                writer.WriteStartElement("File");
                                                writer.WriteAttributeString("Name", Path.GetFileName(filenamr));
                                                writer.WriteAttributeString("Directory", dtr.Replace(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexMarketing" + Path.DirectorySeparatorChar, ""));
                                                writer.WriteEndElement();
                                            }

                                        }
                                        writer.WriteEndElement();
                                        strfilelist = "";
                                        break;
                                    }
                                // The label is matched against the folder name exactly as
                                // GetDirectories returns it, so a folder spelled with different
                                // letter case is not listed here.
                                case "PeltabexSite":
                                    {
                                        strfilelist = "";
                                        writer.WriteStartElement("Module");
                                        writer.WriteAttributeString("Title", "PeltabexSite");
                                        string[] modulefiles = Directory.GetFiles(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexSite");
                                        for (int b = 0; b < modulefiles.Length; b++)
                                        {
                                            strfilelist = strfilelist + "@" + modulefiles[b];
                                        }
                                        DirSearch(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexSite");
                                        string[] strarrayfilelist = new string[0];
                                        strarrayfilelist = strfilelist.Split('@');
                                        for (int a = 0; a < strarrayfilelist.Length; a++)
                                        {
                                            string filenamr = strarrayfilelist[a];
                                            if (!string.IsNullOrEmpty(filenamr))
                                            {
                                                string dtr = filenamr.Replace(Path.GetFileName(filenamr), "");
                                                writer.WriteStartElement("File");
                                                writer.WriteAttributeString("Name", Path.GetFileName(filenamr));
                                                writer.WriteAttributeString("Directory", dtr.Replace(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexSite" + Path.DirectorySeparatorChar, ""));
                                                writer.WriteEndElement();
                                            }

                                        }
                                        writer.WriteEndElement();
                                        strfilelist = "";
                                        break;
                                    }
                                // If this module folder holds only subfolders, the first loop adds
                                // nothing and every File element comes from DirSearch.
                                case "PeltabexSales":
                                    {
                                        strfilelist = "";
                                        writer.WriteStartElement("Module");
                                        writer.WriteAttributeString("Title", "PeltabexSales");
                                        string[] modulefiles = Directory.GetFiles(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexSales");
                                        for (int b = 0; b < modulefiles.Length; b++)
                                        {
                                            strfilelist = strfilelist + "@" + modulefiles[b];
                                        }
                                        DirSearch(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexSales");
                                        string[] strarrayfilelist = new string[0];
                                        strarrayfilelist = strfilelist.Split('@');
                                        for (int a = 0; a < strarrayfilelist.Length; a++)
                                        {
                                            string filenamr = strarrayfilelist[a];
                                            if (!string.IsNullOrEmpty(filenamr))
                                            {
                                                string dtr = filenamr.Replace(Path.GetFileName(filenamr), "");
                                                writer.WriteStartElement("File");
                                                writer.WriteAttributeString("Name", Path.GetFileName(filenamr));
                                                writer.WriteAttributeString("Directory", dtr.Replace(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexSales" + Path.DirectorySeparatorChar, ""));
                                                writer.WriteEndElement();
                                            }

                                        }
                                        writer.WriteEndElement();
                                        strfilelist = "";
                                        break;
                                    }
                                // Name holds only the file name, while Directory holds the folder
                                // path relative to the module and ends with a separator when it is
                                // not empty, e.g. "App_Data\".
                                case "PeltabexPurchase":
                                    {
                                        strfilelist = "";
                                        writer.WriteStartElement("Module");
                                        writer.WriteAttributeString("Title", "PeltabexPurchase");
                                        string[] modulefiles = Directory.GetFiles(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexPurchase");
                                        for (int b = 0; b < modulefiles.Length; b++)
                                        {
                                            strfilelist = strfilelist + "@" + modulefiles[b];
                                        }
                                        DirSearch(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexPurchase");
                                        string[] strarrayfilelist = new string[0];
                                        strarrayfilelist = strfilelist.Split('@');
                                        for (int a = 0; a < strarrayfilelist.Length; a++)
                                        {
                                            string filenamr = strarrayfilelist[a];
                                            if (!string.IsNullOrEmpty(filenamr))
                                            {
                                                string dtr = filenamr.Replace(Path.GetFileName(filenamr), "");
                                                writer.WriteStartElement("File");
                                                writer.WriteAttributeString("Name", Path.GetFileName(filenamr));
                                                writer.WriteAttributeString("Directory", dtr.Replace(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexPurchase" + Path.DirectorySeparatorChar, ""));
                                                writer.WriteEndElement();
                                            }

                                        }
                                        writer.WriteEndElement();
                                        strfilelist = "";
                                        break;
                                    }
                                // Count example: one file directly in the folder and two in "bin"
                                // build "@a@b@c", which splits into four elements; the empty first
                                // one is skipped, giving three File elements.
                                case "PeltabexContracting":
                                    {
                                        strfilelist = "";
                                        writer.WriteStartElement("Module");
                                        writer.WriteAttributeString("Title", "PeltabexContracting");
                                        string[] modulefiles = Directory.GetFiles(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexContracting");
                                        for (int b = 0; b < modulefiles.Length; b++)
                                        {
                                            strfilelist = strfilelist + "@" + modulefiles[b];
                                        }
                                        DirSearch(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexContracting");
                                        string[] strarrayfilelist = new string[0];
                                        strarrayfilelist = strfilelist.Split('@');
                                        for (int a = 0; a < strarrayfilelist.Length; a++)
                                        {
                                            string filenamr = strarrayfilelist[a];
                                            if (!string.IsNullOrEmpty(filenamr))
                                            {
                                                string dtr = filenamr.Replace(Path.GetFileName(filenamr), "");
                                                writer.WriteStartElement("File");
                                                writer.WriteAttributeString("Name", Path.GetFileName(filenamr));
                                                writer.WriteAttributeString("Directory", dtr.Replace(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexContracting" + Path.DirectorySeparatorChar, ""));
                                                writer.WriteEndElement();
                                            }


                                        }
                                        writer.WriteEndElement();
                                        strfilelist = "";
                                        break;
                                    }
                                // Each matching folder produces one Module element, placed in the
                                // order GetDirectories returned the subfolders, which the file
                                // system does not promise to sort.
                                case "PeltabexHRM":
                                    {
                                        strfilelist = "";
                                        writer.WriteStartElement("Module");
                                        writer.WriteAttributeString("Title", "PeltabexHRM");
                                        string[] modulefiles = Directory.GetFiles(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexHRM");
                                        for (int b = 0; b < modulefiles.Length; b++)
                                        {
                                            strfilelist = strfilelist + "@" + modulefiles[b];
                                        }
                                        DirSearch(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexHRM");
                                        string[] strarrayfilelist = new string[0];
                                        strarrayfilelist = strfilelist.Split('@');
                                        for (int a = 0; a < strarrayfilelist.Length; a++)
                                        {
                                            string filenamr = strarrayfilelist[a];
                                            if (!string.IsNullOrEmpty(filenamr))
                                            {
                                                string dtr = filenamr.Replace(Path.GetFileName(filenamr), "");
                                                writer.WriteStartElement("File");
                                                writer.WriteAttributeString("Name", Path.GetFileName(filenamr));
                                                writer.WriteAttributeString("Directory", dtr.Replace(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexHRM" + Path.DirectorySeparatorChar, ""));
                                                writer.WriteEndElement();
                                            }


                                        }
                                        writer.WriteEndElement();
                                        strfilelist = "";
                                        break;
                                    }
                                // The '@' separator is a rule for every module: a file or folder
                                // name containing '@' is broken into separate entries, each listed
                                // with a wrong Name and Directory.
                                case "PeltabexDashboard":
                                    {
                                        strfilelist = "";
                                        writer.WriteStartElement("Module");
                                        writer.WriteAttributeString("Title", "PeltabexDashboard");
                                        string[] modulefiles = Directory.GetFiles(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexDashboard");
                                        for (int b = 0; b < modulefiles.Length; b++)
                                        {
                                            strfilelist = strfilelist + "@" + modulefiles[b];
                                        }
                                        DirSearch(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexDashboard");
                                        string[] strarrayfilelist = new string[0];
                                        strarrayfilelist = strfilelist.Split('@');
                                        for (int a = 0; a < strarrayfilelist.Length; a++)
                                        {
                                            string filenamr = strarrayfilelist[a];
                                            if (!string.IsNullOrEmpty(filenamr))
                                            {
                                                string dtr = filenamr.Replace(Path.GetFileName(filenamr), "");
                                                writer.WriteStartElement("File");
                                                writer.WriteAttributeString("Name", Path.GetFileName(filenamr));
                                                writer.WriteAttributeString("Directory", dtr.Replace(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexDashboard" + Path.DirectorySeparatorChar, ""));
                                                writer.WriteEndElement();
                                            }


                                        }
                                        writer.WriteEndElement();
                                        strfilelist = "";
                                        break;
                                    }
                                // DirSearch writes errors to the console and continues, so an
                                // unreadable nested folder only drops its files from the manifest;
                                // the GetFiles call for the module folder itself is not guarded
                                // this way and aborts the whole upload on error.
                                case "PeltabexWorkflow":
                                    {
                                        strfilelist = "";
                                        writer.WriteStartElement("Module");
                                        writer.WriteAttributeString("Title", "PeltabexWorkflow");
                                        string[] modulefiles = Directory.GetFiles(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexWorkflow");
                                        for (int b = 0; b < modulefiles.Length; b++)
                                        {
                                            strfilelist = strfilelist + "@" + modulefiles[b];
                                        }
                                        DirSearch(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexWorkflow");
                                        string[] strarrayfilelist = new string[0];
                                        strarrayfilelist = strfilelist.Split('@');
                                        for (int a = 0; a < strarrayfilelist.Length; a++)
                                        {
                                            string filenamr = strarrayfilelist[a];
                                            if (!string.IsNullOrEmpty(filenamr))
                                            {
                                                string dtr = filenamr.Replace(Path.GetFileName(filenamr), "");
                                                writer.WriteStartElement("File");
                                                writer.WriteAttributeString("Name", Path.GetFileName(filenamr));
                                                writer.WriteAttributeString("Directory", dtr.Replace(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexWorkflow" + Path.DirectorySeparatorChar, ""));
                                                writer.WriteEndElement();
                                            }


                                        }
                                        writer.WriteEndElement();
                                        strfilelist = "";
                                        break;
                                    }
                                // The Directory prefix removed below ends with a separator, so a
                                // file lying directly in the module folder, whose folder path
                                // equals that prefix exactly, ends up with an empty Directory.
                                case "PeltabexAccounts":
                                    {
                                        strfilelist = "";
                                        writer.WriteStartElement("Module");
                                        writer.WriteAttributeString("Title", "PeltabexAccounts");
                                        string[] modulefiles = Directory.GetFiles(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexAccounts");
                                        for (int b = 0; b < modulefiles.Length; b++)
                                        {
                                            strfilelist = strfilelist + "@" + modulefiles[b];
                                        }
                                        DirSearch(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexAccounts");
                                        string[] strarrayfilelist = new string[0];
                                        strarrayfilelist = strfilelist.Split('@');
                                        for (int a = 0; a < strarrayfilelist.Length; a++)
                                        {
                                            string filenamr = strarrayfilelist[a];
                                            if (!string.IsNullOrEmpty(filenamr))
                                            {
                                                string dtr = filenamr.Replace(Path.GetFileName(filenamr), "");
                                                writer.WriteStartElement("File");
                                                writer.WriteAttributeString("Name", Path.GetFileName(filenamr));
                                                writer.WriteAttributeString("Directory", dtr.Replace(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexAccounts" + Path.DirectorySeparatorChar, ""));
                                                writer.WriteEndElement();
                                            }
                                        }
                                        writer.WriteEndElement();
                                        strfilelist = "";
                                        break;
                                    }
                                // Nested example: "D:\Patches\P1\M\Scripts\js\x.js" yields Name
                                // "x.js" and Directory "Scripts\js\", using the platform separator
                                // rather than '/'.
                                case "PeltabexPM":
                                    {
                                        strfilelist = "";
                                        writer.WriteStartElement("Module");
                                        writer.WriteAttributeString("Title", "PeltabexPM");
                                        string[] modulefiles = Directory.GetFiles(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexPM");
                                        for (int b = 0; b < modulefiles.Length; b++)
                                        {
                                            strfilelist = strfilelist + "@" + modulefiles[b];
                                        }
                                        DirSearch(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexPM");
                                        string[] strarrayfilelist = new string[0];
                                        strarrayfilelist = strfilelist.Split('@');
                                        for (int a = 0; a < strarrayfilelist.Length; a++)
                                        {
                                            string filenamr = strarrayfilelist[a];
                                            if (!string.IsNullOrEmpty(filenamr))
                                            {
                                                string dtr = filenamr.Replace(Path.GetFileName(filenamr), "");
                                                writer.WriteStartElement("File");
                                                writer.WriteAttributeString("Name", Path.GetFileName(filenamr));
                                                writer.WriteAttributeString("Directory", dtr.Replace(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexPM" + Path.DirectorySeparatorChar, ""));
                                                writer.WriteEndElement();
                                            }


                                        }
                                        writer.WriteEndElement();
                                        strfilelist = "";
                                        break;
                                    }
                                // Empty subfolders add no File element because only files are
                                // collected, but ZipFile.CreateFromDirectory still stores them in
                                // the archive.
                                case "PeltabexEmployeePortal":
                                    {
                                        strfilelist = "";
                                        writer.WriteStartElement("Module");
                                        writer.WriteAttributeString("Title", "PeltabexEmployeePortal");
                                        string[] modulefiles = Directory.GetFiles(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexEmployeePortal");
                                        for (int b = 0; b < modulefiles.Length; b++)
                                        {
                                            strfilelist = strfilelist + "@" + modulefiles[b];
                                        }
                                        DirSearch(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexEmployeePortal");
                                        string[] strarrayfilelist = new string[0];
                                        strarrayfilelist = strfilelist.Split('@');
                                        for (int a = 0; a < strarrayfilelist.Length; a++)
                                        {
                                            string filenamr = strarrayfilelist[a];
                                            if (!string.IsNullOrEmpty(filenamr))
                                            {
                                                string dtr = filenamr.Replace(Path.GetFileName(filenamr), "");
                                                writer.WriteStartElement("File");
                                                writer.WriteAttributeString("Name", Path.GetFileName(filenamr));
                                                writer.WriteAttributeString("Directory", dtr.Replace(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexEmployeePortal" + Path.DirectorySeparatorChar, ""));
                                                writer.WriteEndElement();
                                            }


                                        }
                                        writer.WriteEndElement();
                                        strfilelist = "";
                                        break;
                                    }
                                // A module folder nested inside another module folder is not given
                                // a Module element of its own; its files appear under the outer
                                // module with the nested name as part of Directory.
                                case "PeltabexReportingService":
                                    {
                                        strfilelist = "";
                                        writer.WriteStartElement("Module");
                                        writer.WriteAttributeString("Title", "PeltabexReportingService");
                                        string[] modulefiles = Directory.GetFiles(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexReportingService");
                                        for (int b = 0; b < modulefiles.Length; b++)
                                        {
                                            strfilelist = strfilelist + "@" + modulefiles[b];
                                        }
                                        DirSearch(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexReportingService");
                                        string[] strarrayfilelist = new string[0];
                                        strarrayfilelist = strfilelist.Split('@');
                                        for (int a = 0; a < strarrayfilelist.Length; a++)
                                        {
                                            string filenamr = strarrayfilelist[a];
                                            if (!string.IsNullOrEmpty(filenamr))
                                            {
                                                string dtr = filenamr.Replace(Path.GetFileName(filenamr), "");
                                                writer.WriteStartElement("File");
                                                writer.WriteAttributeString("Name", Path.GetFileName(filenamr));
                                                writer.WriteAttributeString("Directory", dtr.Replace(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexReportingService" + Path.DirectorySeparatorChar, ""));
                                                writer.WriteEndElement();
                                            }


                                        }
                                        writer.WriteEndElement();
                                        strfilelist = "";
                                        break;
                                    }

                                // Only immediate subfolders of the patch folder reach this switch,
                                // so the matching folder must sit directly under the patch folder,
                                // e.g. "D:\Patches\P1\M".
                                case "PeltabexServices":
                                    {
                                        strfilelist = "";
                                        writer.WriteStartElement("Module");
                                        writer.WriteAttributeString("Title", "PeltabexServices");
                                        string[] modulefiles = Directory.GetFiles(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexServices");
                                        for (int b = 0; b < modulefiles.Length; b++)
                                        {
                                            strfilelist = strfilelist + "@" + modulefiles[b];
                                        }
                                        DirSearch(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexServices");
                                        string[] strarrayfilelist = new string[0];
                                        strarrayfilelist = strfilelist.Split('@');
                                        for (int a = 0; a < strarrayfilelist.Length; a++)
                                        {
                                            string filenamr = strarrayfilelist[a];
                                            if (!string.IsNullOrEmpty(filenamr))
                                            {
                                                string dtr = filenamr.Replace(Path.GetFileName(filenamr), "");
                                                writer.WriteStartElement("File");
                                                writer.WriteAttributeString("Name", Path.GetFileName(filenamr));
                                                writer.WriteAttributeString("Directory", dtr.Replace(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexServices" + Path.DirectorySeparatorChar, ""));
                                                writer.WriteEndElement();
                                            }


                                        }
                                        writer.WriteEndElement();
                                        strfilelist = "";
                                        break;
                                    }
                                // Each case scans the folder on disk at upload time, so the
                                // manifest reflects files copied there before this call, not what
                                // the database stores for the patch.
                                case "PeltabexPMServices":
                                    {
                                        strfilelist = "";
                                        writer.WriteStartElement("Module");
                                        writer.WriteAttributeString("Title", "PeltabexPMServices");
                                        string[] modulefiles = Directory.GetFiles(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexPMServices");
                                        for (int b = 0; b < modulefiles.Length; b++)
                                        {
                                            strfilelist = strfilelist + "@" + modulefiles[b];
                                        }
                                        DirSearch(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexPMServices");
                                        string[] strarrayfilelist = new string[0];
                                        strarrayfilelist = strfilelist.Split('@');
                                        for (int a = 0; a < strarrayfilelist.Length; a++)
                                        {
                                            string filenamr = strarrayfilelist[a];
                                            if (!string.IsNullOrEmpty(filenamr))
                                            {
                                                string dtr = filenamr.Replace(Path.GetFileName(filenamr), "");
                                                writer.WriteStartElement("File");
                                                writer.WriteAttributeString("Name", Path.GetFileName(filenamr));
                                                writer.WriteAttributeString("Directory", dtr.Replace(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexPMServices" + Path.DirectorySeparatorChar, ""));
                                                writer.WriteEndElement();
                                            }


                                        }
                                        writer.WriteEndElement();
                                        strfilelist = "";
                                        break;
                                    }
                                // File elements are written inside the open Module element, and
                                // the Module is closed before break, so every module's files stay
                                // grouped under their own title.
                                case "PeltabexAlertServices":
                                    {
                                        strfilelist = "";
                                        writer.WriteStartElement("Module");
                                        writer.WriteAttributeString("Title", "PeltabexAlertServices");
                                        string[] modulefiles = Directory.GetFiles(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexAlertServices");
                                        for (int b = 0; b < modulefiles.Length; b++)
                                        {
                                            strfilelist = strfilelist + "@" + modulefiles[b];
                                        }
                                        DirSearch(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexAlertServices");
                                        string[] strarrayfilelist = new string[0];
                                        strarrayfilelist = strfilelist.Split('@');
                                        for (int a = 0; a < strarrayfilelist.Length; a++)
                                        {
                                            string filenamr = strarrayfilelist[a];
                                            if (!string.IsNullOrEmpty(filenamr))
                                            {
                                                string dtr = filenamr.Replace(Path.GetFileName(filenamr), "");
                                                writer.WriteStartElement("File");
                                                writer.WriteAttributeString("Name", Path.GetFileName(filenamr));
                                                writer.WriteAttributeString("Directory", dtr.Replace(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexAlertServices" + Path.DirectorySeparatorChar, ""));
                                                writer.WriteEndElement();
                                            }
                                        }
                                        writer.WriteEndElement();
                                        strfilelist = "";
                                        break;
                                    }
                                // If the module folder disappears between listing and reading,
                                // Directory.GetFiles throws DirectoryNotFoundException; the catch
                                // below rethrows it, the manifest is left partly written and no
                                // archive is created.
                                case "PeltabexHRMServices":
                                    {
                                        strfilelist = "";
                                        writer.WriteStartElement("Module");
                                        writer.WriteAttributeString("Title", "PeltabexHRMServices");
                                        string[] modulefiles = Directory.GetFiles(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexHRMServices");
                                        for (int b = 0; b < modulefiles.Length; b++)
                                        {
                                            strfilelist = strfilelist + "@" + modulefiles[b];
                                        }
                                        DirSearch(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexHRMServices");
                                        string[] strarrayfilelist = new string[0];
                                        strarrayfilelist = strfilelist.Split('@');
                                        for (int a = 0; a < strarrayfilelist.Length; a++)
                                        {
                                            string filenamr = strarrayfilelist[a];
                                            if (!string.IsNullOrEmpty(filenamr))
                                            {
                                                string dtr = filenamr.Replace(Path.GetFileName(filenamr), "");
                                                writer.WriteStartElement("File");
                                                writer.WriteAttributeString("Name", Path.GetFileName(filenamr));
                                                writer.WriteAttributeString("Directory", dtr.Replace(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexHRMServices" + Path.DirectorySeparatorChar, ""));
                                                writer.WriteEndElement();
                                            }
                                        }
                                        writer.WriteEndElement();
                                        strfilelist = "";
                                        break;
                                    }
                                // This label differs in letter case from the workflow module label
                                // above, and since matching is case-sensitive the two cases match
                                // different folders.
                                case "WorkFlowServices":
                                    {
                                        strfilelist = "";
                                        writer.WriteStartElement("Module");
                                        writer.WriteAttributeString("Title", "WorkFlowServices");
                                        string[] modulefiles = Directory.GetFiles(strFilePath + PatchName + Path.DirectorySeparatorChar + "WorkFlowServices");
                                        for (int b = 0; b < modulefiles.Length; b++)
                                        {
                                            strfilelist = strfilelist + "@" + modulefiles[b];
                                        }
                                        DirSearch(strFilePath + PatchName + Path.DirectorySeparatorChar + "WorkFlowServices");
                                        string[] strarrayfilelist = new string[0];
                                        strarrayfilelist = strfilelist.Split('@');
                                        for (int a = 0; a < strarrayfilelist.Length; a++)
                                        {
                                            string filenamr = strarrayfilelist[a];
                                            if (!string.IsNullOrEmpty(filenamr))
                                            {
                                                string dtr = filenamr.Replace(Path.GetFileName(filenamr), "");
                                                writer.WriteStartElement("File");
                                                writer.WriteAttributeString("Name", Path.GetFileName(filenamr));
                                                writer.WriteAttributeString("Directory", dtr.Replace(strFilePath + PatchName + Path.DirectorySeparatorChar + "WorkFlowServices" + Path.DirectorySeparatorChar, ""));
                                                writer.WriteEndElement();
                                            }

                                        }
                                        writer.WriteEndElement();
                                        strfilelist = "";
                                        break;
                                    }
                                // Directory values in the manifest keep the platform separator,
                                // whereas GetPatchInfo and FileDelete hand paths to callers with
                                // '/' separators.
                                case "PeltabexHRServices":
                                    {
                                        strfilelist = "";
                                        writer.WriteStartElement("Module");
                                        writer.WriteAttributeString("Title", "PeltabexHRServices");
                                        string[] modulefiles = Directory.GetFiles(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexHRServices");
                                        for (int b = 0; b < modulefiles.Length; b++)
                                        {
                                            strfilelist = strfilelist + "@" + modulefiles[b];
                                        }
                                        DirSearch(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexHRServices");
                                        string[] strarrayfilelist = new string[0];
                                        strarrayfilelist = strfilelist.Split('@');
                                        for (int a = 0; a < strarrayfilelist.Length; a++)
                                        {
                                            string filenamr = strarrayfilelist[a];
                                            if (!string.IsNullOrEmpty(filenamr))
                                            {
                                                string dtr = filenamr.Replace(Path.GetFileName(filenamr), "");
                                                writer.WriteStartElement("File");
                                                writer.WriteAttributeString("Name", Path.GetFileName(filenamr));
                                                writer.WriteAttributeString("Directory", dtr.Replace(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexHRServices" + Path.DirectorySeparatorChar, ""));
                                                writer.WriteEndElement();
                                            }


                                        }

                                        writer.WriteEndElement();
                                        strfilelist = "";
                                        break;
                                    }
                                case "peltabexsiteservice":
                                    {
                                        strfilelist = "";
                                        writer.WriteStartElement("Module");
                                        writer.WriteAttributeString("Title", "peltabexsiteservice");
                                        string[] modulefiles = Directory.GetFiles(strFilePath + PatchName + Path.DirectorySeparatorChar + "highrisesiteservice");
                                        for (int b = 0; b < modulefiles.Length; b++)
                                        {
                                            strfilelist = strfilelist + "@" + modulefiles[b];
                                        }
                                        DirSearch(strFilePath + PatchName + Path.DirectorySeparatorChar + "highrisesiteservice");
                                        string[] strarrayfilelist = new string[0];
                                        strarrayfilelist = strfilelist.Split('@');
                                        for (int a = 0; a < strarrayfilelist.Length; a++)
                                        {
                                            string filenamr = strarrayfilelist[a];
                                            if (!string.IsNullOrEmpty(filenamr))
                                            {
                                                string dtr = filenamr.Replace(Path.GetFileName(filenamr), "");
                                                writer.WriteStartElement("File");
                                                writer.WriteAttributeString("Name", Path.GetFileName(filenamr));
                                                writer.WriteAttributeString("Directory", dtr.Replace(strFilePath + PatchName + Path.DirectorySeparatorChar + "highrisesiteservice" + Path.DirectorySeparatorChar, ""));
                                                writer.WriteEndElement();
                                            }


                                        }
                                        writer.WriteEndElement();
                                        strfilelist = "";
                                        break;
                                    }
                                // Nested example: "D:\Patches\P1\M\Views\Shared\x.cshtml" yields
                                // Name "x.cshtml" and Directory "Views\Shared\".
                                case "PeltabexContractingServices":
                                    {
                                        strfilelist = "";
                                        writer.WriteStartElement("Module");
                                        writer.WriteAttributeString("Title", "PeltabexContractingServices");
                                        string[] modulefiles = Directory.GetFiles(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexContractingServices");
                                        for (int b = 0; b < modulefiles.Length; b++)
                                        {
                                            strfilelist = strfilelist + "@" + modulefiles[b];
                                        }
                                        DirSearch(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexContractingServices");
                                        string[] strarrayfilelist = new string[0];
                                        strarrayfilelist = strfilelist.Split('@');
                                        for (int a = 0; a < strarrayfilelist.Length; a++)
                                        {
                                            string filenamr = strarrayfilelist[a];
                                            if (!string.IsNullOrEmpty(filenamr))
                                            {
                                                string dtr = filenamr.Replace(Path.GetFileName(filenamr), "");
                                                writer.WriteStartElement("File");
                                                writer.WriteAttributeString("Name", Path.GetFileName(filenamr));
                                                writer.WriteAttributeString("Directory", dtr.Replace(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexContractingServices" + Path.DirectorySeparatorChar, ""));
                                                writer.WriteEndElement();
                                            }


                                        }
                                        writer.WriteEndElement();
                                        strfilelist = "";
                                        break;
                                    }
                                // The braces give each case its own scope, which is what allows
                                // modulefiles and strarrayfilelist to be declared again with the
                                // same names in every case.
                                case "PeltabexSalesService":
                                    {
                                        strfilelist = "";
                                        writer.WriteStartElement("Module");
                                        writer.WriteAttributeString("Title", "PeltabexSalesService");
                                        string[] modulefiles = Directory.GetFiles(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexSalesService");
                                        for (int b = 0; b < modulefiles.Length; b++)
                                        {
                                            strfilelist = strfilelist + "@" + modulefiles[b];
                                        }
                                        DirSearch(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexSalesService");
                                        string[] strarrayfilelist = new string[0];
                                        strarrayfilelist = strfilelist.Split('@');
                                        for (int a = 0; a < strarrayfilelist.Length; a++)
                                        {
                                            string filenamr = strarrayfilelist[a];
                                            if (!string.IsNullOrEmpty(filenamr))
                                            {
                                                string dtr = filenamr.Replace(Path.GetFileName(filenamr), "");
                                                writer.WriteStartElement("File");
                                                writer.WriteAttributeString("Name", Path.GetFileName(filenamr));
                                                writer.WriteAttributeString("Directory", dtr.Replace(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexSalesService" + Path.DirectorySeparatorChar, ""));
                                                writer.WriteEndElement();
                                            }


                                        }
                                        writer.WriteEndElement();
                                        strfilelist = "";
                                        break;
                                    }
                                // The prefix strip below depends on the paths in the buffer
                                // starting with exactly the same text as strFilePath + PatchName +
                                // separator + folder name; they do, because GetFiles and DirSearch
                                // were called with that same concatenated string.
                                case "PeltabexMarketingServices":
                                    {
                                        strfilelist = "";
                                        writer.WriteStartElement("Module");
                                        writer.WriteAttributeString("Title", "PeltabexMarketingServices");
                                        string[] modulefiles = Directory.GetFiles(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexMarketingServices");
                                        for (int b = 0; b < modulefiles.Length; b++)
                                        {
                                            strfilelist = strfilelist + "@" + modulefiles[b];
                                        }
                                        DirSearch(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexMarketingServices");
                                        string[] strarrayfilelist = new string[0];
                                        strarrayfilelist = strfilelist.Split('@');
                                        for (int a = 0; a < strarrayfilelist.Length; a++)
                                        {
                                            string filenamr = strarrayfilelist[a];
                                            if (!string.IsNullOrEmpty(filenamr))
                                            {
                                                string dtr = filenamr.Replace(Path.GetFileName(filenamr), "");
                                                writer.WriteStartElement("File");
                                                writer.WriteAttributeString("Name", Path.GetFileName(filenamr));
                                                writer.WriteAttributeString("Directory", dtr.Replace(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexMarketingServices" + Path.DirectorySeparatorChar, ""));
                                                writer.WriteEndElement();
                                            }


                                        }
                                        writer.WriteEndElement();
                                        strfilelist = "";
                                        break;
                                    }
                                // The underscore in the label is matched literally, so the folder
                                // on disk must use the same underscore.
                                case "Peltabex_SiteMServices":
                                    {
                                        strfilelist = "";
                                        writer.WriteStartElement("Module");
                                        writer.WriteAttributeString("Title", "Peltabex_SiteMServices");
                                        string[] modulefiles = Directory.GetFiles(strFilePath + PatchName + Path.DirectorySeparatorChar + "Peltabex_SiteMServices");
                                        for (int b = 0; b < modulefiles.Length; b++)
                                        {
                                            strfilelist = strfilelist + "@" + modulefiles[b];
                                        }
                                        DirSearch(strFilePath + PatchName + Path.DirectorySeparatorChar + "Peltabex_SiteMServices");
                                        string[] strarrayfilelist = new string[0];
                                        strarrayfilelist = strfilelist.Split('@');
                                        for (int a = 0; a < strarrayfilelist.Length; a++)
                                        {
                                            string filenamr = strarrayfilelist[a];
                                            if (!string.IsNullOrEmpty(filenamr))
                                            {
                                                string dtr = filenamr.Replace(Path.GetFileName(filenamr), "");
                                                writer.WriteStartElement("File");
                                                writer.WriteAttributeString("Name", Path.GetFileName(filenamr));
                                                writer.WriteAttributeString("Directory", dtr.Replace(strFilePath + PatchName + Path.DirectorySeparatorChar + "Peltabex_SiteMServices" + Path.DirectorySeparatorChar, ""));
                                                writer.WriteEndElement();
                                            }


                                        }
                                        writer.WriteEndElement();
                                        strfilelist = "";
                                        break;
                                    }
                                // Files lying directly in the patch folder, including the manifest
                                // file written by this method, belong to no module and get no File
                                // entry, though they are zipped.
                                case "PeltabexDashboardAPI":
                                    {
                                        strfilelist = "";
                                        writer.WriteStartElement("Module");
                                        writer.WriteAttributeString("Title", "PeltabexDashboardAPI");
                                        string[] modulefiles = Directory.GetFiles(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexDashboardAPI");
                                        for (int b = 0; b < modulefiles.Length; b++)
                                        {
                                            strfilelist = strfilelist + "@" + modulefiles[b];
                                        }
                                        DirSearch(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexDashboardAPI");
                                        string[] strarrayfilelist = new string[0];
                                        strarrayfilelist = strfilelist.Split('@');
                                        for (int a = 0; a < strarrayfilelist.Length; a++)
                                        {
                                            string filenamr = strarrayfilelist[a];
                                            if (!string.IsNullOrEmpty(filenamr))
                                            {
                                                string dtr = filenamr.Replace(Path.GetFileName(filenamr), "");
                                                writer.WriteStartElement("File");
                                                writer.WriteAttributeString("Name", Path.GetFileName(filenamr));
                                                writer.WriteAttributeString("Directory", dtr.Replace(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexDashboardAPI" + Path.DirectorySeparatorChar, ""));
                                                writer.WriteEndElement();
                                            }


                                        }
                                        writer.WriteEndElement();
                                        strfilelist = "";
                                        break;
                                    }
                                // The File count for this module equals the number of files found
                                // at all depths, since only the empty first element from the split
                                // is skipped.
                                case "PeltabexMobileAPI":
                                    {
                                        strfilelist = "";
                                        writer.WriteStartElement("Module");
                                        writer.WriteAttributeString("Title", "PeltabexMobileAPI");
                                        string[] modulefiles = Directory.GetFiles(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexMobileAPI");
                                        for (int b = 0; b < modulefiles.Length; b++)
                                        {
                                            strfilelist = strfilelist + "@" + modulefiles[b];
                                        }
                                        DirSearch(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexMobileAPI");
                                        string[] strarrayfilelist = new string[0];
                                        strarrayfilelist = strfilelist.Split('@');
                                        for (int a = 0; a < strarrayfilelist.Length; a++)
                                        {
                                            string filenamr = strarrayfilelist[a];
                                            if (!string.IsNullOrEmpty(filenamr))
                                            {
                                                string dtr = filenamr.Replace(Path.GetFileName(filenamr), "");
                                                writer.WriteStartElement("File");
                                                writer.WriteAttributeString("Name", Path.GetFileName(filenamr));
                                                writer.WriteAttributeString("Directory", dtr.Replace(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexMobileAPI" + Path.DirectorySeparatorChar, ""));
                                                writer.WriteEndElement();
                                            }

                                        }
                                        writer.WriteEndElement();
                                        strfilelist = "";
                                        break;
                                    }
                                // Because the buffer is thread-static, uploads running on
                                // different threads keep separate lists; on one thread the scan,
                                // split and clear finish before the next case starts, since
                                // DirSearch runs synchronously.
                                case "PeltabexReportingAPI":
                                    {
                                        strfilelist = "";
                                        writer.WriteStartElement("Module");
                                        writer.WriteAttributeString("Title", "PeltabexReportingAPI");
                                        string[] modulefiles = Directory.GetFiles(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexReportingAPI");
                                        for (int b = 0; b < modulefiles.Length; b++)
                                        {
                                            strfilelist = strfilelist + "@" + modulefiles[b];
                                        }
                                        DirSearch(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexReportingAPI");
                                        string[] strarrayfilelist = new string[0];
                                        strarrayfilelist = strfilelist.Split('@');
                                        for (int a = 0; a < strarrayfilelist.Length; a++)
                                        {
                                            string filenamr = strarrayfilelist[a];
                                            if (!string.IsNullOrEmpty(filenamr))
                                            {
                                                string dtr = filenamr.Replace(Path.GetFileName(filenamr), "");
                                                writer.WriteStartElement("File");
                                                writer.WriteAttributeString("Name", Path.GetFileName(filenamr));
                                                writer.WriteAttributeString("Directory", dtr.Replace(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexReportingAPI" + Path.DirectorySeparatorChar, ""));
                                                writer.WriteEndElement();
                                            }

                                        }
                                        writer.WriteEndElement();
                                        strfilelist = "";
                                        break;
                                    }
                                // GetFiles returns full paths here because its argument is a full
                                // path built from the configured root, which is what lets the
                                // Directory prefix strip below work.
                                case "PeltabexAccountAPI":
                                    {
                                        strfilelist = "";
                                        writer.WriteStartElement("Module");
                                        writer.WriteAttributeString("Title", "PeltabexAccountAPI");
                                        string[] modulefiles = Directory.GetFiles(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexAccountAPI");
                                        for (int b = 0; b < modulefiles.Length; b++)
                                        {
                                            strfilelist = strfilelist + "@" + modulefiles[b];
                                        }
                                        DirSearch(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexAccountAPI");
                                        string[] strarrayfilelist = new string[0];
                                        strarrayfilelist = strfilelist.Split('@');
                                        for (int a = 0; a < strarrayfilelist.Length; a++)
                                        {
                                            string filenamr = strarrayfilelist[a];
                                            if (!string.IsNullOrEmpty(filenamr))
                                            {
                                                string dtr = filenamr.Replace(Path.GetFileName(filenamr), "");
                                                writer.WriteStartElement("File");
                                                writer.WriteAttributeString("Name", Path.GetFileName(filenamr));
                                                writer.WriteAttributeString("Directory", dtr.Replace(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexAccountAPI" + Path.DirectorySeparatorChar, ""));
                                                writer.WriteEndElement();
                                            }

                                        }
                                        writer.WriteEndElement();
                                        strfilelist = "";
                                        break;
                                    }
                                // With a root lacking its trailing separator, the paths built here
                                // would not exist and GetFiles would throw, aborting the upload.
                                case "PeltabexEngineeringAPI":
                                    {
                                        strfilelist = "";
                                        writer.WriteStartElement("Module");
                                        writer.WriteAttributeString("Title", "PeltabexEngineeringAPI");
                                        string[] modulefiles = Directory.GetFiles(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexEngineeringAPI");
                                        for (int b = 0; b < modulefiles.Length; b++)
                                        {
                                            strfilelist = strfilelist + "@" + modulefiles[b];
                                        }
                                        DirSearch(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexEngineeringAPI");
                                        string[] strarrayfilelist = new string[0];
                                        strarrayfilelist = strfilelist.Split('@');
                                        for (int a = 0; a < strarrayfilelist.Length; a++)
                                        {
                                            string filenamr = strarrayfilelist[a];
                                            if (!string.IsNullOrEmpty(filenamr))
                                            {
                                                string dtr = filenamr.Replace(Path.GetFileName(filenamr), "");
                                                writer.WriteStartElement("File");
                                                writer.WriteAttributeString("Name", Path.GetFileName(filenamr));
                                                writer.WriteAttributeString("Directory", dtr.Replace(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexEngineeringAPI" + Path.DirectorySeparatorChar, ""));
                                                writer.WriteEndElement();
                                            }

                                        }
                                        writer.WriteEndElement();
                                        strfilelist = "";
                                        break;
                                    }
                                case "PeltabexSiteAPI":
                                    {
                                        strfilelist = "";
                                        writer.WriteStartElement("Module");
                                        writer.WriteAttributeString("Title", "PeltabexSiteAPI");
                                        string[] modulefiles = Directory.GetFiles(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexSiteAPI");
                                        for (int b = 0; b < modulefiles.Length; b++)
                                        {
                                            strfilelist = strfilelist + "@" + modulefiles[b];
                                        }
                                        DirSearch(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexSiteAPI");
                                        string[] strarrayfilelist = new string[0];
                                        strarrayfilelist = strfilelist.Split('@');
                                        for (int a = 0; a < strarrayfilelist.Length; a++)
                                        {
                                            string filenamr = strarrayfilelist[a];
                                            if (!string.IsNullOrEmpty(filenamr))
                                            {
                                                string dtr = filenamr.Replace(Path.GetFileName(filenamr), "");
                                                writer.WriteStartElement("File");
                                                writer.WriteAttributeString("Name", Path.GetFileName(filenamr));
                                                writer.WriteAttributeString("Directory", dtr.Replace(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexSiteAPI" + Path.DirectorySeparatorChar, ""));
                                                writer.WriteEndElement();
                                            }

                                        }
                                        writer.WriteEndElement();
                                        strfilelist = "";
                                        break;
                                    }
                                // If one folder name appears twice in the listing, which a single
                                // directory cannot produce, the case would simply run twice; in
                                // practice each module is listed once.
                                case "PeltabexContractingAPI":
                                    {
                                        strfilelist = "";
                                        writer.WriteStartElement("Module");
                                        writer.WriteAttributeString("Title", "PeltabexContractingAPI");
                                        string[] modulefiles = Directory.GetFiles(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexContractingAPI");
                                        for (int b = 0; b < modulefiles.Length; b++)
                                        {
                                            strfilelist = strfilelist + "@" + modulefiles[b];
                                        }
                                        DirSearch(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexContractingAPI");
                                        string[] strarrayfilelist = new string[0];
                                        strarrayfilelist = strfilelist.Split('@');
                                        for (int a = 0; a < strarrayfilelist.Length; a++)
                                        {
                                            string filenamr = strarrayfilelist[a];
                                            if (!string.IsNullOrEmpty(filenamr))
                                            {
                                                string dtr = filenamr.Replace(Path.GetFileName(filenamr), "");
                                                writer.WriteStartElement("File");
                                                writer.WriteAttributeString("Name", Path.GetFileName(filenamr));
                                                writer.WriteAttributeString("Directory", dtr.Replace(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexContractingAPI" + Path.DirectorySeparatorChar, ""));
                                                writer.WriteEndElement();
                                            }

                                        }
                                        writer.WriteEndElement();
                                        strfilelist = "";
                                        break;
                                    }
                                case "PeltabexPurchaseAPI":
                                    {
                                        strfilelist = "";
                                        writer.WriteStartElement("Module");
                                        writer.WriteAttributeString("Title", "PeltabexPurchaseAPI");
                                        string[] modulefiles = Directory.GetFiles(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexPurchaseAPI");
                                        for (int b = 0; b < modulefiles.Length; b++)
                                        {
                                            strfilelist = strfilelist + "@" + modulefiles[b];
                                        }
                                        DirSearch(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexPurchaseAPI");
                                        string[] strarrayfilelist = new string[0];
                                        strarrayfilelist = strfilelist.Split('@');
                                        for (int a = 0; a < strarrayfilelist.Length; a++)
                                        {
                                            string filenamr = strarrayfilelist[a];
                                            if (!string.IsNullOrEmpty(filenamr))
                                            {
                                                string dtr = filenamr.Replace(Path.GetFileName(filenamr), "");
                                                writer.WriteStartElement("File");
                                                writer.WriteAttributeString("Name", Path.GetFileName(filenamr));
                                                writer.WriteAttributeString("Directory", dtr.Replace(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexPurchaseAPI" + Path.DirectorySeparatorChar, ""));
                                                writer.WriteEndElement();
                                            }

                                        }
                                        writer.WriteEndElement();
                                        strfilelist = "";
                                        break;
                                    }
                                case "PeltabexHRMAPI":
                                    {
                                        strfilelist = "";
                                        writer.WriteStartElement("Module");
                                        writer.WriteAttributeString("Title", "PeltabexHRMAPI");
                                        string[] modulefiles = Directory.GetFiles(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexHRMAPI");
                                        for (int b = 0; b < modulefiles.Length; b++)
                                        {
                                            strfilelist = strfilelist + "@" + modulefiles[b];
                                        }
                                        DirSearch(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexHRMAPI");
                                        string[] strarrayfilelist = new string[0];
                                        strarrayfilelist = strfilelist.Split('@');
                                        for (int a = 0; a < strarrayfilelist.Length; a++)
                                        {
                                            string filenamr = strarrayfilelist[a];
                                            if (!string.IsNullOrEmpty(filenamr))
                                            {
                                                string dtr = filenamr.Replace(Path.GetFileName(filenamr), "");
                                                writer.WriteStartElement("File");
                                                writer.WriteAttributeString("Name", Path.GetFileName(filenamr));
                                                writer.WriteAttributeString("Directory", dtr.Replace(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexHRMAPI" + Path.DirectorySeparatorChar, ""));
                                                writer.WriteEndElement();
                                            }

                                        }
                                        writer.WriteEndElement();
                                        strfilelist = "";
                                        break;
                                    }
                                case "PeltabexSalesAPI":
                                    {
                                        strfilelist = "";
                                        writer.WriteStartElement("Module");
                                        writer.WriteAttributeString("Title", "PeltabexSalesAPI");
                                        string[] modulefiles = Directory.GetFiles(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexSalesAPI");
                                        for (int b = 0; b < modulefiles.Length; b++)
                                        {
                                            strfilelist = strfilelist + "@" + modulefiles[b];
                                        }
                                        DirSearch(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexSalesAPI");
                                        string[] strarrayfilelist = new string[0];
                                        strarrayfilelist = strfilelist.Split('@');
                                        for (int a = 0; a < strarrayfilelist.Length; a++)
                                        {
                                            string filenamr = strarrayfilelist[a];
                                            if (!string.IsNullOrEmpty(filenamr))
                                            {
                                                string dtr = filenamr.Replace(Path.GetFileName(filenamr), "");
                                                writer.WriteStartElement("File");
                                                writer.WriteAttributeString("Name", Path.GetFileName(filenamr));
                                                writer.WriteAttributeString("Directory", dtr.Replace(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexSalesAPI" + Path.DirectorySeparatorChar, ""));
                                                writer.WriteEndElement();
                                            }

                                        }
                                        writer.WriteEndElement();
                                        strfilelist = "";
                                        break;
                                    }
                                case "PeltabexAPI":
                                    {
                                        strfilelist = "";
                                        writer.WriteStartElement("Module");
                                        writer.WriteAttributeString("Title", "PeltabexAPI");
                                        string[] modulefiles = Directory.GetFiles(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexAPI");
                                        for (int b = 0; b < modulefiles.Length; b++)
                                        {
                                            strfilelist = strfilelist + "@" + modulefiles[b];
                                        }
                                        DirSearch(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexAPI");
                                        string[] strarrayfilelist = new string[0];
                                        strarrayfilelist = strfilelist.Split('@');
                                        for (int a = 0; a < strarrayfilelist.Length; a++)
                                        {
                                            string filenamr = strarrayfilelist[a];
                                            if (!string.IsNullOrEmpty(filenamr))
                                            {
                                                string dtr = filenamr.Replace(Path.GetFileName(filenamr), "");
                                                writer.WriteStartElement("File");
                                                writer.WriteAttributeString("Name", Path.GetFileName(filenamr));
                                                writer.WriteAttributeString("Directory", dtr.Replace(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexAPI" + Path.DirectorySeparatorChar, ""));
                                                writer.WriteEndElement();
                                            }

                                        }
                                        writer.WriteEndElement();
                                        strfilelist = "";
                                        break;
                                    }
                                case "PeltabexBankIntegrationAPI":
                                    {
                                        strfilelist = "";
                                        writer.WriteStartElement("Module");
                                        writer.WriteAttributeString("Title", "PeltabexBankIntegrationAPI");
                                        string[] modulefiles = Directory.GetFiles(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexBankIntegrationAPI");
                                        for (int b = 0; b < modulefiles.Length; b++)
                                        {
                                            strfilelist = strfilelist + "@" + modulefiles[b];
                                        }
                                        DirSearch(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexBankIntegrationAPI");
                                        string[] strarrayfilelist = new string[0];
                                        strarrayfilelist = strfilelist.Split('@');
                                        for (int a = 0; a < strarrayfilelist.Length; a++)
                                        {
                                            string filenamr = strarrayfilelist[a];
                                            if (!string.IsNullOrEmpty(filenamr))
                                            {
                                                string dtr = filenamr.Replace(Path.GetFileName(filenamr), "");
                                                writer.WriteStartElement("File");
                                                writer.WriteAttributeString("Name", Path.GetFileName(filenamr));
                                                writer.WriteAttributeString("Directory", dtr.Replace(strFilePath + PatchName + Path.DirectorySeparatorChar + "PeltabexBankIntegrationAPI" + Path.DirectorySeparatorChar, ""));
                                                writer.WriteEndElement();
                                            }

                                        }
                                        writer.WriteEndElement();
                                        strfilelist = "";
                                        break;
                                    }
                            }
                        }
                    }
                    // Closes Application; the root element is left for the writer's disposal to
                    // close.
                    writer.WriteEndElement();
                }
                catch (Exception ex)
                {
                    // The message goes to the console and the bare throw rethrows with the
                    // original stack, so the caller's catch reports the failure and the zip step
                    // below is never reached.
                    Console.WriteLine(ex.Message);
                    throw;
                }
            }

            // ZipFile.CreateFromDirectory throws IOException when the target archive already
            // exists, so an archive from an earlier upload of the same patch is removed first.
            if (File.Exists(StrZippath))
            {
                File.Delete(StrZippath);
            }

            // With includeBaseDirectory true the entries sit under the folder name, e.g.
            // "P1/M/a.dll" and "P1/PeltabexPatch.xml"; the manifest is inside because it was
            // written into the folder before this call, and Fastest trades archive size for speed.
            ZipFile.CreateFromDirectory(StrTemporaryPath, StrZippath, CompressionLevel.Fastest, true);
        }
       
        /// <summary>
        /// Deserializes a ModulesInPatch request and hands it to the business layer; success means
        /// only that no exception occurred, since no result is inspected.
        /// </summary>
        public BaseResponse AddModulesInPatch(string objData)
        {
            
            BaseResponse oResponse = new BaseResponse();
            try
            {
                using (MemoryStream stream = new MemoryStream(Encoding.Unicode.GetBytes(objData)))
                {
                    System.Runtime.Serialization.Json.DataContractJsonSerializer deserializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(FensaTro.HotfixManagement.ModulesInPatch));
                    FensaTro.HotfixManagement.ModulesInPatch oData = (FensaTro.HotfixManagement.ModulesInPatch)deserializer.ReadObject(stream);
                    HotfixManagementBL objBL = new HotfixManagementBL();
                    objBL.UpdateModulesInPatch(oData);
                    oResponse.IsSuccess = true;
                    oResponse.ClientMessage = "Success";
                }

            }
            catch (Exception ex)
            {
                oResponse.IsSuccess = false;
                oResponse.ClientMessage = ex.Message;
            }
            return oResponse;
        }

        /// <summary>
        /// Loads a patch's stored fields and linked token details, and lists the files in the
        /// subfolders of its patch folder as one '@'-joined string with paths relative to the patch
        /// folder and '/' separators.
        /// </summary>
        public PatchInfo GetPatchInfo(int Patch_Id)
        {
            // Clears the thread-static buffer, which may hold paths from an earlier scan on this
            // thread, before DirSearch appends to it.
            strfilelist = "";
            PatchInfo objPatchFIleInfo = new PatchInfo();
            try
            {
                HotfixManagementBL objBL = new HotfixManagementBL();               
                DataTable dt = objBL.GetPatchInfo(Patch_Id);
                // When no row matches the id, the response is still marked successful, with its
                // fields left at their defaults.
                if (dt.Rows.Count > 0)
                {
                    // ModuleIds is set to an empty string first so a DBNull or empty column yields
                    // "" rather than null.
                    objPatchFIleInfo.ModuleIds = "";
                    if (!String.IsNullOrEmpty(dt.Rows[0]["ModuleIDs"].ToString()))
                    {
                        objPatchFIleInfo.ModuleIds = dt.Rows[0]["ModuleIDs"].ToString();
                    }

                    objPatchFIleInfo.Patch_Remark= dt.Rows[0]["Patch_Remark"].ToString();
                    // Convert.ToInt32 on the column text throws FormatException for an empty or
                    // DBNull value, which the catch reports as a failure.
                    objPatchFIleInfo.patchtype_id = Convert.ToInt32(dt.Rows[0]["patchtype_id"].ToString());
                    objPatchFIleInfo.AssignTo = Convert.ToInt32(dt.Rows[0]["Assign_To"].ToString());
                    string Patch_Name = dt.Rows[0]["Patch_Name"].ToString();
                    string StrTemporaryPath = System.Configuration.ConfigurationManager.AppSettings["PeltabexPatchUploadPatch"];
                    // DirSearch lists files only inside subfolders of the patch folder, so files
                    // lying directly in it, such as the manifest and anything copied there, are
                    // not returned.
                    DirSearch(StrTemporaryPath + Patch_Name);
                    // Example with root "D:\Patches\" and patch "P1": "@D:\Patches\P1\M\a.dll"
                    // becomes "@\M\a.dll" here and "@/M/a.dll" after the next line.
                    strfilelist = strfilelist.Replace(StrTemporaryPath + Patch_Name, "");
                    // Converting separators to '/' produces the form FileDelete accepts and turns
                    // back into platform separators.
                    strfilelist = strfilelist.Replace(Path.DirectorySeparatorChar.ToString(), "/");
                    objPatchFIleInfo.StrFileInfo = strfilelist;
                    // Token details come from a second business call with the same patch id, after
                    // the folder scan.
                    objPatchFIleInfo.lstTokendetails = objBL.lstgetpatchdetails(Patch_Id);
                }
                objPatchFIleInfo.IsSuccess = true;
                objPatchFIleInfo.ClientMessage = "Success";
            }
            catch (Exception ex)
            {
                objPatchFIleInfo.IsSuccess = false;
                objPatchFIleInfo.ClientMessage = ex.Message.ToString();
            }
            return objPatchFIleInfo;
        }

        /// <summary>
        /// Deletes one file inside a patch folder, then returns the refreshed file listing in the
        /// same '@'-joined, '/'-separated form as GetPatchInfo.
        /// </summary>
        public PatchInfo FileDelete(string Patch_Name, string FilePath)
        {
            // Cleared here so the listing returned at the end contains only this scan.
            strfilelist = "";
            PatchInfo objPatchFIleInfo = new PatchInfo();
            try
            {
                // FilePath uses '/' as produced by GetPatchInfo; it is turned back into platform
                // separators before building the full path.
                string Path1 = FilePath.Replace("/", Path.DirectorySeparatorChar.ToString());
                string StrTemporaryPath = System.Configuration.ConfigurationManager.AppSettings["PeltabexPatchUploadPatch"];
                // Same single-segment rule as PatchUpload, e.g. "P1" passes while "..\P1", "." and
                // ".." are rejected.
                if (Patch_Name != Path.GetFileName(Patch_Name) || Patch_Name == "." || Patch_Name == "..")
                {
                    throw new ArgumentException("Invalid patch name.");
                }
                // GetFullPath resolves the folder, the trim removes any trailing separator and
                // exactly one is added back, so "D:\Patches\P1\" is the required prefix and a
                // sibling such as "D:\Patches\P10\x" cannot match it.
                string strPatchFolder = Path.GetFullPath(StrTemporaryPath + Patch_Name).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
                // GetFullPath collapses ".." segments, so "M/../../P2/x.dll" resolves to
                // "D:\Patches\P2\x.dll" before the prefix test.
                string strTargetFile = Path.GetFullPath(StrTemporaryPath + Patch_Name + Path.DirectorySeparatorChar + Path1);
                // The comparison ignores case, matching the case-insensitive paths of the Windows
                // file system; a target that resolves outside the folder is rejected before
                // anything is deleted.
                if (!strTargetFile.StartsWith(strPatchFolder, StringComparison.OrdinalIgnoreCase))
                {
                    throw new ArgumentException("File path is outside the patch folder.");
                }
                // File.Delete does not throw when the file does not exist, so deleting an already
                // missing file still returns success with the current listing.
                File.Delete(strTargetFile);
                DirSearch(StrTemporaryPath + Patch_Name);
                // Prefix and separator rewriting as in GetPatchInfo, e.g. "@D:\Patches\P1\M\b.dll"
                // becomes "@/M/b.dll".
                strfilelist = strfilelist.Replace(StrTemporaryPath + Patch_Name, "");
                strfilelist = strfilelist.Replace(Path.DirectorySeparatorChar.ToString(), "/");
                objPatchFIleInfo.StrFileInfo = strfilelist;
                objPatchFIleInfo.IsSuccess = true;
                objPatchFIleInfo.ClientMessage = "Success";

            }
            catch (Exception ex)
            {
                objPatchFIleInfo.IsSuccess = false;
                objPatchFIleInfo.ClientMessage = ex.Message.ToString();
            }
            return objPatchFIleInfo;
        }

        //Recursive Method for Searching the Whole Directory
        static void DirSearch(string sDir)
        {
            // Lists files only in the subfolders of sDir at every depth, not the files directly
            // inside sDir, appending each as '@' plus its full path to the thread-static buffer;
            // callers add the top-level files themselves when they need them.
            try
            {
                
                // Each subfolder's own files are appended before recursing into it, giving
                // depth-first order: "M\bin" files, then "M\bin\x" files, then the next sibling of
                // "bin".
                foreach (string d in Directory.GetDirectories(sDir))
                {
                    foreach (string f in Directory.GetFiles(d))
                    {
                        // Appends to whatever the buffer already holds, which is why callers clear
                        // it before a scan; a null buffer concatenates as an empty string.
                        strfilelist = strfilelist + "@" + f;
                    }
                    // The recursion depth follows the folder depth; each level adds the files of
                    // its own subfolders.
                    DirSearch(d);
                }

            }
            catch (Exception ex)
            {
                // Errors such as a missing or unreadable folder are written to the console and
                // swallowed, so the caller gets whatever paths were collected before the failure
                // and no exception.
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Deserializes a release filter and returns the matching patch rows from the business
        /// layer, with success meaning only that no exception occurred.
        /// </summary>
        public PatchReleaseDataResponse GetPatchReleaseData(string objData)
        {
            PatchReleaseDataResponse oResponse = new PatchReleaseDataResponse();
            try
            {
                using (MemoryStream stream = new MemoryStream(System.Text.Encoding.Unicode.GetBytes(objData)))
                {
                    // PatchReleaseFilter resolves through the FensaTro.HotfixManagement using
                    // directive, so the serializer type and the cast on the next line are the same
                    // type.
                    System.Runtime.Serialization.Json.DataContractJsonSerializer deserializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(PatchReleaseFilter));
                    FensaTro.HotfixManagement.PatchReleaseFilter oData = (FensaTro.HotfixManagement.PatchReleaseFilter)deserializer.ReadObject(stream);
                    HotfixManagementBL objBL = new HotfixManagementBL();
                    oResponse.lstPatch = objBL.GetPatchReleaseData(oData);
                    oResponse.IsSuccess = true;
                    oResponse.ClientMessage = "Success";
                }

            }
            catch (Exception ex)
            {
                oResponse.IsSuccess = false;
                oResponse.ClientMessage = ex.Message;
            }
            return oResponse;
        }

        /// <summary>
        /// Takes no input and returns the filter data converted into the response's
        /// PatchReleaseFilterData type by ObjectSerilizer.ConvertToType.
        /// </summary>
        public PatchReleaseFilterResponse GetPatchReleaseFilterData()
        {
            PatchReleaseFilterResponse oResponse = new PatchReleaseFilterResponse();         
            try
            {
                HotfixManagementBL objBL = new HotfixManagementBL();
                oResponse.Result = ObjectSerilizer.ConvertToType<PeltabexSupportServicesResponse.PatchReleaseFilterData>(objBL.PatchReleaseFilterData());
                oResponse.IsSuccess = true;
                oResponse.ClientMessage = "Success";
            }
            catch (Exception ex)
            {
                oResponse.IsSuccess = false;
                // This method reports the full exception text including the stack trace, unlike
                // the methods that return only ex.Message.
                oResponse.ClientMessage = ex.ToString();
            }
            return oResponse;
        }

        /// <summary>
        /// Sends a release request to the business layer and interprets the '#'-delimited result
        /// with the same three-field rule as PatchInsertUpdate; no mail is sent.
        /// </summary>
        public BaseResponse PatchRelease(string objData)
        { 
            BaseResponse oResponse = new BaseResponse();

            string _res = "";
            try
            {
                using (MemoryStream stream = new MemoryStream(System.Text.Encoding.Unicode.GetBytes(objData)))
                {
                    System.Runtime.Serialization.Json.DataContractJsonSerializer deserializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(FensaTro.HotfixManagement.PatchReleaseInputFilter));
                    FensaTro.HotfixManagement.PatchReleaseInputFilter oData = (FensaTro.HotfixManagement.PatchReleaseInputFilter)deserializer.ReadObject(stream);
                    HotfixManagementBL objBL = new HotfixManagementBL();
                    _res = objBL.PatchRelease(oData);

                    string[] objarray = new string[0];
                    objarray = _res.Split('#');
                    // Example: "3#P1#" gives success with Data "P1"; "0##Already released" gives
                    // failure with that message and an empty Data.
                    oResponse.IsSuccess = Convert.ToInt32(objarray[0]) > 0 ? true : false;
                    oResponse.ClientMessage = Convert.ToInt32(objarray[0]) > 0 ? "Success" : Convert.ToString(objarray[2]);
                    oResponse.Data = Convert.ToString(objarray[1]);
                }

            }
            catch (Exception ex)
            {
                oResponse.IsSuccess = false;
                oResponse.ClientMessage = ex.Message;
            }

            return oResponse;
        }

        /// <summary>
        /// Same request type as GetPatchList but a different business query, returning a patch list
        /// for the approval screen in a PatchListResponse.
        /// </summary>
        public PatchListResponse PatchApproveFilter(string objData)
        {
            PatchListResponse oResponse = new PatchListResponse();
            try
            {
                using (MemoryStream stream = new MemoryStream(System.Text.Encoding.Unicode.GetBytes(objData)))
                {
                    System.Runtime.Serialization.Json.DataContractJsonSerializer deserializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(PatchDetails));
                    FensaTro.HotfixManagement.PatchDetails oData = (FensaTro.HotfixManagement.PatchDetails)deserializer.ReadObject(stream);
                    HotfixManagementBL objBL = new HotfixManagementBL();
                    oResponse.lstPatch = objBL.PatchApproveFilter(oData);
                    oResponse.IsSuccess = true;
                    oResponse.ClientMessage = "Success";
                }

            }
            catch (Exception ex)
            {
                oResponse.IsSuccess = false;
                oResponse.ClientMessage = ex.Message;
            }
            return oResponse;
        }

        /// <summary>
        /// Returns approval data for a PatchDetails filter in a PatchReleaseDataResponse; failures
        /// carry the full exception text, including the stack trace.
        /// </summary>
        public PatchReleaseDataResponse PatchApproveData(string objData)
        {
            PatchReleaseDataResponse oResponse = new PatchReleaseDataResponse();
            try
            {
                using (MemoryStream stream = new MemoryStream(Encoding.Unicode.GetBytes(objData)))
                {
                    System.Runtime.Serialization.Json.DataContractJsonSerializer deserializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(FensaTro.HotfixManagement.PatchDetails));
                    FensaTro.HotfixManagement.PatchDetails oData = (FensaTro.HotfixManagement.PatchDetails)deserializer.ReadObject(stream);
                    HotfixManagementBL objBL = new HotfixManagementBL();
                    oResponse.lstPatch = objBL.PatchApproveData(oData);
                    oResponse.IsSuccess = true;
                    oResponse.ClientMessage = "Success";
                }
            }
            catch (Exception ex)
            {
                oResponse.IsSuccess = false;
                oResponse.ClientMessage = ex.ToString();
            }
            return oResponse;
        }

        /// <summary>
        /// Returns browse data for a PatchDetails filter; like PatchApproveData, it reports
        /// failures with ex.ToString().
        /// </summary>
        public PatchBrowseDataResponse PatchBrowse(string objData)
        {
            PatchBrowseDataResponse oResponse = new PatchBrowseDataResponse();
            try
            {
                using (MemoryStream stream = new MemoryStream(Encoding.Unicode.GetBytes(objData)))
                {
                    System.Runtime.Serialization.Json.DataContractJsonSerializer deserializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(PatchDetails));
                    FensaTro.HotfixManagement.PatchDetails oData = (FensaTro.HotfixManagement.PatchDetails)deserializer.ReadObject(stream);
                    HotfixManagementBL objBL = new HotfixManagementBL();
                    oResponse.lstPatch = objBL.PatchBrowseData(oData);
                    oResponse.IsSuccess = true;
                    oResponse.ClientMessage = "Success";
                }
            }
            catch (Exception ex)
            {
                oResponse.IsSuccess = false;
                oResponse.ClientMessage = ex.ToString();
            }
            return oResponse;
        }
        
        /// <summary>
        /// Records an approval decision, interprets the '#' result, then sends an alert mail for
        /// the patch using process id 12 when Status is 4 and 13 for any other status.
        /// </summary>
        public BaseResponse PatchApprove(string objData)
        {
            BaseResponse oResponse = new BaseResponse();

            string _res = "";
            try
            {
                using (MemoryStream stream = new MemoryStream(Encoding.Unicode.GetBytes(objData)))
                {
                    System.Runtime.Serialization.Json.DataContractJsonSerializer deserializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(FensaTro.HotfixManagement.PatchApproveFilter));
                    FensaTro.HotfixManagement.PatchApproveFilter oData = (FensaTro.HotfixManagement.PatchApproveFilter)deserializer.ReadObject(stream);
                    HotfixManagementBL objBL = new HotfixManagementBL();
                    _res = objBL.PatchApprove(oData);
                    string[] objarray = new string[0];
                    objarray = _res.Split('#');
                    // The result is parsed before the mail is prepared, so a result that fails to
                    // parse skips the mail entirely, while a well-formed failure result still goes
                    // on to send it.
                    oResponse.IsSuccess = Convert.ToInt32(objarray[0]) > 0 ? true : false;
                    oResponse.ClientMessage = Convert.ToInt32(objarray[0]) > 0 ? "Success" : Convert.ToString(objarray[2]);
                    oResponse.Data = Convert.ToString(objarray[1]);
                    TicketBL objEmailBL = new TicketBL();
                    EmailFilters objEmailFilters = new EmailFilters();
                    objEmailFilters.WorkItem_Id= oData.Patch_Id;
                    // Status 4 selects one set of alert rows (process 12); every other status
                    // value, including unexpected ones, falls to process 13.
                    if (oData.Status == 4)
                    {
                        objEmailFilters.Process_Id = 12;
                    }
                    else
                    {
                        objEmailFilters.Process_Id = 13;
                    }                    
                    objEmailFilters.Ref_Id = 0;
                    objEmailFilters.Email_From = "support@helpdesk.example";
                    objEmailFilters.UserName = oData.Emp_Id.ToString();
                    DataTable dtTokenEmailData = objEmailBL.EmailTokenAlert(objEmailFilters);
                    // SendEmail handles its own send failures, so the approval response keeps the
                    // success or failure decided by the business result.
                    SendEmail(dtTokenEmailData, oData.Emp_Id.ToString());
                }

            }
            catch (Exception ex)
            {
                oResponse.IsSuccess = false;
                oResponse.ClientMessage = ex.Message;
            }

            return oResponse;
        }

        /// <summary>
        /// Cancels a patch using the same request contract as PatchApprove and the same three-field
        /// result rule, without sending any mail.
        /// </summary>
        public BaseResponse CancelPatch(string objData)
        {
            BaseResponse oResponse = new BaseResponse();

            string _res = "";
            try
            {
                using (MemoryStream stream = new MemoryStream(Encoding.Unicode.GetBytes(objData)))
                {
                    System.Runtime.Serialization.Json.DataContractJsonSerializer deserializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(FensaTro.HotfixManagement.PatchApproveFilter));
                    FensaTro.HotfixManagement.PatchApproveFilter oData = (FensaTro.HotfixManagement.PatchApproveFilter)deserializer.ReadObject(stream);
                    HotfixManagementBL objBL = new HotfixManagementBL();
                    _res = objBL.PatchCancel(oData);
                    string[] objarray = new string[0];
                    objarray = _res.Split('#');
                    oResponse.IsSuccess = Convert.ToInt32(objarray[0]) > 0 ? true : false;
                    // Example: "1#P1#" reports success; "0#P1#Cannot cancel" reports failure with
                    // that message and Data "P1".
                    oResponse.ClientMessage = Convert.ToInt32(objarray[0]) > 0 ? "Success" : Convert.ToString(objarray[2]);
                    oResponse.Data = Convert.ToString(objarray[1]);
                }

            }
            catch (Exception ex)
            {
                oResponse.IsSuccess = false;
                oResponse.ClientMessage = ex.Message;
            }

            return oResponse;
        }
       
        /// <summary>
        /// Moves a patch to deployment, interprets the '#' result, then sends an alert mail with
        /// process id 11 for the patch id, naming Employee_Id as the user.
        /// </summary>
        public BaseResponse PatchReleaseToDeployment(string objData)
        {
            BaseResponse oResponse = new BaseResponse();

            string _res = "";
            try
            {
                using (MemoryStream stream = new MemoryStream(Encoding.Unicode.GetBytes(objData)))
                {
                    System.Runtime.Serialization.Json.DataContractJsonSerializer deserializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(FensaTro.HotfixManagement.PatchInsertUpdate));
                    FensaTro.HotfixManagement.PatchInsertUpdate oData = (FensaTro.HotfixManagement.PatchInsertUpdate)deserializer.ReadObject(stream);
                    HotfixManagementBL objBL = new HotfixManagementBL();
                    _res = objBL.PatchReleaseToDeployment(oData);
                    string[] objarray = new string[0];
                    objarray = _res.Split('#');
                    // The mail below is sent whenever parsing succeeds, including when the first
                    // field reports failure, since no check on IsSuccess guards it.
                    oResponse.IsSuccess = Convert.ToInt32(objarray[0]) > 0 ? true : false;
                    oResponse.ClientMessage = Convert.ToInt32(objarray[0]) > 0 ? "Success" : Convert.ToString(objarray[2]);
                    oResponse.Data = Convert.ToString(objarray[1]);
                    TicketBL objEmailBL = new TicketBL();
                    EmailFilters objEmailFilters = new EmailFilters();
                    objEmailFilters.WorkItem_Id = oData.Patch_Id;
                    objEmailFilters.Process_Id = 11;                    
                    objEmailFilters.Ref_Id = 0;
                    objEmailFilters.Email_From = "support@helpdesk.example";
                    objEmailFilters.UserName = oData.Employee_Id.ToString();
                    DataTable dtTokenEmailData = objEmailBL.EmailTokenAlert(objEmailFilters);
                    SendEmail(dtTokenEmailData, oData.Employee_Id.ToString());
                }

            }
            catch (Exception ex)
            {
                oResponse.IsSuccess = false;
                oResponse.ClientMessage = ex.Message;
            }

            return oResponse;
        }

        /// <summary>
        /// Updates the patch description through the business layer using the PatchInsertUpdate
        /// contract and the same three-field result rule, without building files or sending mail.
        /// </summary>
        public BaseResponse UpdatePatchDescription(string objData)
        {
            BaseResponse oResponse = new BaseResponse();

            string _res = "";
            try
            {
                using (MemoryStream stream = new MemoryStream(Encoding.Unicode.GetBytes(objData)))
                {
                    System.Runtime.Serialization.Json.DataContractJsonSerializer deserializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(FensaTro.HotfixManagement.PatchInsertUpdate));
                    FensaTro.HotfixManagement.PatchInsertUpdate oData = (FensaTro.HotfixManagement.PatchInsertUpdate)deserializer.ReadObject(stream);
                    HotfixManagementBL objBL = new HotfixManagementBL();
                    _res = objBL.PatchDescriptionUpdate(oData);
                    string[] objarray = new string[0];
                    objarray = _res.Split('#');
                    // Example: "1##" gives success with an empty Data; "0##Not found" gives
                    // failure with ClientMessage "Not found".
                    oResponse.IsSuccess = Convert.ToInt32(objarray[0]) > 0 ? true : false;
                    oResponse.ClientMessage = Convert.ToInt32(objarray[0]) > 0 ? "Success" : Convert.ToString(objarray[2]);
                    oResponse.Data = Convert.ToString(objarray[1]);
                }

            }
            catch (Exception ex)
            {
                oResponse.IsSuccess = false;
                oResponse.ClientMessage = ex.Message;
            }

            return oResponse;
        }
    }
}

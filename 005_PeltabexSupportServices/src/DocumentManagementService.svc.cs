/*
 * Exposes document listing, saving, deleting and downloading as service operations. Each operation
 * builds a new DocumentManagementServiceBL, and the constructor first sets the shared connection
 * string that layer uses. JSON payloads are turned into Document or PatchDocument objects before
 * being handed over. Failures are caught and reported through IsSuccess and ClientMessage, except
 * on download, where they become an HTTP 404 fault. Deletes and downloads only touch disk paths
 * that IsInsideFolder confirms lie under the configured upload folder.
 */
using FensaTro.DocumentManagement;
using PeltabexSupportServicesResponse;
using System;
using System.Runtime.Serialization.Json;
using System.ServiceModel.Web;
using System.Text;
using System.ServiceModel;
using BusinessLogicLayer;
using System.Configuration;
using System.Web;
using System.IO;
using System.Data;

namespace PeltabexSupportServices
{
    public class DocumentManagementService : IDocumentManagementService
    {
        public DocumentManagementService()
        {
            // This is a static setter, so every new service instance rewrites the one connection
            // string for the whole process; if the named entry is missing, ToString on the null
            // entry throws and the instance is not created.
            BusinessLogicLayer.DBConnectionBL.SetConnectionString = ConfigurationManager.ConnectionStrings["PeltabexSupportString"].ToString();
        }

        /// <summary>
        /// Errors from the business layer are not passed to the caller; they come back as IsSuccess
        /// false with the exception message, and lstDocuments is left unset.
        /// </summary>
        public DocumentResponse getDocuments(int Ref_Id, int Entity_Type)
        {
            DocumentResponse objResponse = new DocumentResponse();
            try
            {
                DocumentManagementServiceBL objBL = new DocumentManagementServiceBL();
                objResponse.lstDocuments = objBL.GetDocumentDetails(Ref_Id, Entity_Type);
                objResponse.IsSuccess = true;
                objResponse.ClientMessage = "Success";
            }
            catch (Exception ex)
            {
                objResponse.IsSuccess = false;
                objResponse.ClientMessage = ex.Message;
            }
            return objResponse;
        }

        public DocumentResponse getPatchDocuments(int Ref_Id, int Entity_Type)
        {
            DocumentResponse objResponse = new DocumentResponse();
            try
            {
                DocumentManagementServiceBL objBL = new DocumentManagementServiceBL();
                objResponse.lstDocuments = objBL.getPatchDocuments(Ref_Id,Entity_Type);
                objResponse.IsSuccess = true;
                objResponse.ClientMessage = "Success";
            }
            catch (Exception ex)
            {
                objResponse.IsSuccess = false;
                objResponse.ClientMessage = ex.Message;
            }
            return objResponse;
        }

        public BaseResponse SaveDocument(string objData)
        {
            BaseResponse objReponse = new BaseResponse();
            try
            {
                string ClientID = "";
                // ClientID is taken from this server's own host addresses, not from the caller:
                // the second address if there is more than one, otherwise the first.
                System.Net.IPAddress[] addresses = System.Net.Dns.GetHostAddresses(System.Net.Dns.GetHostName());
                if (addresses.Length > 1)
                {
                    ClientID = addresses[1].ToString();
                }
                else
                {
                    ClientID = addresses[0].ToString();
                }
                // The JSON text is turned into UTF-16 bytes, which DataContractJsonSerializer can
                // detect and read.
                using (var ms = new MemoryStream((Encoding.Unicode.GetBytes(objData))))
                {
                    var serializer = new DataContractJsonSerializer(typeof(Document));
                    var myObj = (Document)serializer.ReadObject(ms);
                    DocumentManagementServiceBL objBL = new DocumentManagementServiceBL();
                    // The business layer returns a '#'-separated string: a number in the first
                    // part (greater than zero means saved) and a serial number in the second, e.g.
                    // "1#57" gives IsSuccess true and Data "SrNO-57". A result with no '#' makes
                    // strRes[1] throw, which ends in the catch below.
                    string[] strRes = objBL.SaveDocument(myObj,ClientID).Split('#');
                    objReponse.IsSuccess = Convert.ToInt32(strRes[0]) > 0;
                    objReponse.ClientMessage = Convert.ToInt32(strRes[0]) > 0?"Success" : "Fail";
                    objReponse.Data = "SrNO-" + strRes[1];

                }
            }
            catch (Exception ex)
            {
                objReponse.IsSuccess = false;
                objReponse.ClientMessage = ex.Message.ToString();
            }
            return objReponse;
        }

        public BaseResponse DeleteDocument(string objData) 
        {
            BaseResponse objReponse = new BaseResponse();
            try
            {
                using (var ms = new MemoryStream((Encoding.Unicode.GetBytes(objData))))
                {
                    var serializer = new DataContractJsonSerializer(typeof(Document));
                    var myObj = (Document)serializer.ReadObject(ms);
                    DataSet ds = new DataSet();
                    string path;
                    int iDel = 0;
                    DocumentManagementServiceBL objBL = new DocumentManagementServiceBL();
                   
                    // The file name is appended directly, so this setting must already end with a
                    // directory separator to form a valid path.
                    string folder = ConfigurationManager.AppSettings["DocUploadingPath"].Trim();
                    path = folder + myObj.File_Name.Trim();

                    // The database record is removed before the file, and the file is only deleted
                    // when at least one record was removed.
                    iDel = objBL.RemoveDocument(myObj);

                    // A call that removes no record still reports success; only the message says
                    // "File Not Found".
                    objReponse.IsSuccess = true;

                    if (iDel > 0)
                    {
                        if (IsInsideFolder(folder, path) && File.Exists(path))
                        {
                            File.Delete(path);
                        }
                        objReponse.ClientMessage = iDel.ToString() + " File Deleted";
                    }
                    else
                    {
                        objReponse.ClientMessage = "File Not Found";
                    }
                }
            }
            catch (Exception ex)
            {
                objReponse.IsSuccess = false;
                objReponse.ClientMessage = ex.Message;
            }
            return objReponse;
        }

        public BaseResponse DeletePatchDocument(string objData)
        {
            BaseResponse objReponse = new BaseResponse();
            try
            {
                using (var ms = new MemoryStream((Encoding.Unicode.GetBytes(objData))))
                {
                    var serializer = new DataContractJsonSerializer(typeof(PatchDocument));
                    var myObj = (PatchDocument)serializer.ReadObject(ms);
                    DataSet ds = new DataSet();
                    string path;
                    int iDel = 0;
                    DocumentManagementServiceBL objBL = new DocumentManagementServiceBL();

                    string folder = ConfigurationManager.AppSettings["PatchDocUploadingPath"].Trim() + Path.DirectorySeparatorChar;
                    // Patch files are stored one level deeper, in a subfolder named after the
                    // patch, e.g. root\PatchA\file.txt.
                    path = folder + myObj.Patch_Name.Trim() + Path.DirectorySeparatorChar + myObj.File_Name.Trim();

                    iDel = objBL.RemovePatchDocument(myObj);

                    objReponse.IsSuccess = true;

                    if (iDel > 0)
                    {
                        if (IsInsideFolder(folder, path) && File.Exists(path))
                        {
                            File.Delete(path);
                        }
                        objReponse.ClientMessage = iDel.ToString() + " File Deleted";
                    }
                    else
                    {
                        objReponse.ClientMessage = "File Not Found";
                    }
                }
            }
            catch (Exception ex)
            {
                objReponse.IsSuccess = false;
                objReponse.ClientMessage = ex.Message;
            }
            return objReponse;
        }

        public Stream DownloadDocument(string File_Name)
        {
            try
            {
                DocumentManagementServiceBL objDMSBL = new DocumentManagementServiceBL();

                string folder = ConfigurationManager.AppSettings["DocUploadingPath"].Trim();
                string file = folder + File_Name.Trim();

                // The headers are set before the file is checked, so they are also set when the
                // call ends in a fault.
                string ContentDisp = "attachment; filename=" + File_Name.Trim();
                WebOperationContext.Current.OutgoingResponse.Headers["Content-Disposition"] = ContentDisp;
                WebOperationContext.Current.OutgoingResponse.ContentType = "application/octet-stream";
                if (IsInsideFolder(folder, file) && File.Exists(file))
                    return File.OpenRead(file);
                else
                    throw new Exception("File Not Found");
            }
            catch (Exception ex)
            {
                // Every failure, including a missing config key or a path outside the folder,
                // reaches the client as 404 with the exception message.
                throw new WebFaultException<ExcepetionFaultContract>(new ExcepetionFaultContract { StatusCode = "",ErrorMessage = ex.Message }, System.Net.HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Resolves both paths to absolute form and checks the file path starts with the root, so
        /// ".." segments in a client-supplied name cannot reach outside it. A root ending in a
        /// separator is kept as is, e.g. "D:\Uploads\"; otherwise it is reduced to its parent
        /// directory, so "D:\Uploads" becomes "D:\". An empty base folder means the current
        /// directory. The comparison ignores case.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string filePath)
        {
            string sep = Path.DirectorySeparatorChar.ToString();
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." + sep : baseFolder);
            if (!root.EndsWith(sep))
            {
                root = Path.GetDirectoryName(root) ?? root;
                if (!root.EndsWith(sep))
                    root += sep;
            }
            string full = Path.GetFullPath(filePath);
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

    }
}

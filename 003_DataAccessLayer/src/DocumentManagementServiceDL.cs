/*
 * Wraps document records in stored procedure calls. Each method puts named parameters in a
 * dictionary and hands it to one shared SqlHelper. Saving returns a "count#id" string built from
 * an output parameter, which is read back from that same dictionary after the call. The two
 * lookups map rows into Document lists keyed by a work item id and a reference type. Both removals
 * delete by serial number through the same procedure.
 */
using FensaTro;
using System;
using System.Collections.Generic;
using FensaTro.DocumentManagement;

namespace DataAccessLayer
{
    public class DocumentManagementServiceDL
    {
        /// <summary>
        /// Created once in the constructor and reused by every method of the instance.
        /// </summary>
        SqlHelper objSqlHelper;
        public DocumentManagementServiceDL()
        {
            objSqlHelper = new SqlHelper();
        }
        public string SaveDocument(FensaTro.DocumentManagement.Document objDoc, string ClientIPAddress)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("@Sr_No", objDoc.Sr_No);
            dic.Add("@Entity_Type", objDoc.Entity_Type);
            dic.Add("@Entity_Id", objDoc.Entity_Id);
            dic.Add("@Remark", objDoc.Remark);
            dic.Add("@Original_File_Name", objDoc.Original_File_Name);
            dic.Add("@Uploaded_File_Name", objDoc.Uploaded_File_Name);
            dic.Add("@Upload_Date", objDoc.Upload_Date);
            dic.Add("@Uploaded_By", objDoc.Uploaded_By);
            dic.Add("@Status", objDoc.Status);
            dic.Add("@Document_Type", objDoc.Document_Type);
            dic.Add("@Comp_Name", ClientIPAddress);
            // A null message is sent as an empty string, so this parameter always carries a value.
            dic.Add("@Email_SMS_Msg", objDoc.Email_SMS_Msg == null ? "" : objDoc.Email_SMS_Msg);
            List<string> lstOut = new List<string>();
            List<int> lstTypes = new List<int>();
            // @Sr_No is both an input and the only output. Its type code 2000 is matched to it by
            // position in lstTypes.
            lstOut.Add("@Sr_No");
            lstTypes.Add(2000);
            int i = 0;
            i = objSqlHelper.ExecuteStoredProcedure("SP_Document_Log_InsertUpdate", ref dic, lstOut, lstTypes);

            string status = "";
            if (i > 0)
            {
                // Example: if the call returns 1 and @Sr_No reads back as 57, status becomes
                // "1#57". A result of 0 or less leaves status as an empty string.
                status = i + "#" + Convert.ToInt32(dic["@Sr_No"]);
            }

            return status;
        }

        public List<FensaTro.DocumentManagement.Document> getPatchDocuments(int Ref_Id, int Ref_Type)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            // The Ref_Id argument is sent under the name @WorkItem_Id, the same naming
            // GetDocumentDetails uses for its procedure.
            dic.Add("@WorkItem_Id", Ref_Id);
            dic.Add("@Ref_Type", Ref_Type);
            List<FensaTro.DocumentManagement.Document> retVal = objSqlHelper.GetSingleDataList<FensaTro.DocumentManagement.Document>("SP_Get_PatchDocuments", ref dic);
            return retVal;
        }

        public List<FensaTro.DocumentManagement.Document> GetDocumentDetails(int Ref_Id, int Ref_Type)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("@WorkItem_Id", Ref_Id);
            dic.Add("@Ref_Type", Ref_Type);
            List<FensaTro.DocumentManagement.Document> retVal = objSqlHelper.GetSingleDataList<FensaTro.DocumentManagement.Document>("SP_CP_GetDocuments_WorkItem", ref dic);
            return retVal;
        }

        public int RemoveDocument(FensaTro.DocumentManagement.Document objFilter)
        {
            string strProce = "Sp_Delete_Document";
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("@Sr_no", objFilter.Sr_No);
            return objSqlHelper.ExecuteStoredProcedure(strProce, ref dic);
        }

        /// <summary>
        /// Differs from RemoveDocument only in its input type. Both send the serial number to
        /// Sp_Delete_Document and return the helper's integer result unchanged.
        /// </summary>
        public int RemovePatchDocument(FensaTro.DocumentManagement.PatchDocument objFilter)
        {
            string strProce = "Sp_Delete_Document";
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("@Sr_no", objFilter.Sr_No);
            return objSqlHelper.ExecuteStoredProcedure(strProce, ref dic);
        }
    }
}

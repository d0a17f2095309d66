/*
 * Runs the hotfix patch workflow through stored procedures: creating and editing patches,
 * approval, cancellation, release, deletion, token and module linking, and the lists the screens
 * load. Each method fills a parameter dictionary for the shared SqlHelper. Most write methods name
 * @Patch_Id as an output, read it back from the dictionary after the call and return "count#id#".
 * Reads either map one result set into a typed list, fill a list of lists from several result
 * sets, or return a raw DataTable.
 */
using FensaTro;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FensaTro.HotfixManagement;

namespace DataAccessLayer
{
    public class HotfixManagementDL
    {
        /// <summary>
        /// Outer list for the multi-result reads. GetPatchSingle and PatchReleaseFilterData each
        /// replace it before filling and returning it.
        /// </summary>
        List<List<object>> lst;
        SqlHelper objSqlHelper;
        public HotfixManagementDL()
        {
            objSqlHelper = new SqlHelper();
        }
        /// <summary>
        /// Sends the patch id, employee id, status and approval remark to SP_PatchApproveReject.
        /// </summary>
        public string PatchApprove(FensaTro.HotfixManagement.PatchApproveFilter retVal)
        {
            ListToDataTable objOLTOD = new ListToDataTable();
            string strRetVal = "";
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("@Patch_Id", retVal.Patch_Id);
            dic.Add("@Emp_Id", retVal.Emp_Id);
            dic.Add("@Status", retVal.Status);
            dic.Add("@Approval_Remark", retVal.Approval_Remark);
            List<string> lstOut = new List<string>();
            List<int> lstTypes = new List<int>();
            lstOut.Add("@Patch_Id");
            lstTypes.Add(2000);
            int i = 0;
            // This three-argument call gives the helper the output name @Patch_Id without type
            // codes.
            i = objSqlHelper.ExecuteStoredProcedure("SP_PatchApproveReject", ref dic, lstOut);
            if (i > 0)
            {
                // For example, a return of 1 with @Patch_Id read back as 34 gives "1#34#", with a
                // trailing separator, while 0 or less gives an empty string. Every patch write
                // below that reads @Patch_Id back uses this same format.
                strRetVal = i + "#" + Convert.ToInt32(dic["@Patch_Id"]) + "#";
            }
            return strRetVal;
        }
        /// <summary>
        /// Same flow as PatchApprove without a remark, against SP_PatchCancel.
        /// </summary>
        public string PatchCancel(FensaTro.HotfixManagement.PatchApproveFilter retVal)
        {
            ListToDataTable objOLTOD = new ListToDataTable();
            string strRetVal = "";
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("@Patch_Id", retVal.Patch_Id);
            dic.Add("@Emp_Id", retVal.Emp_Id);
            dic.Add("@Status", retVal.Status);
            List<string> lstOut = new List<string>();
            List<int> lstTypes = new List<int>();
            lstOut.Add("@Patch_Id");
            lstTypes.Add(2000);
            int i = 0;
            i = objSqlHelper.ExecuteStoredProcedure("SP_PatchCancel", ref dic, lstOut);
            if (i > 0)
            {
                strRetVal = i + "#" + Convert.ToInt32(dic["@Patch_Id"]) + "#";
            }
            return strRetVal;
        }
        public string PatchDescriptionUpdate(FensaTro.HotfixManagement.PatchInsertUpdate retVal)
        {
            ListToDataTable objOLTOD = new ListToDataTable();
            string strRetVal = "";
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("@Patch_Id", retVal.Patch_Id);
            // The Remark property is sent as @PatchRemark and Employee_Id as @EmpId. These names
            // differ from those the other patch procedures receive.
            dic.Add("@PatchRemark", retVal.Remark);
            dic.Add("@EmpId", retVal.Employee_Id);
           
            List<string> lstOut = new List<string>();
            List<int> lstTypes = new List<int>();
            lstOut.Add("@Patch_Id");
            lstTypes.Add(2000);
            int i = 0;
            i = objSqlHelper.ExecuteStoredProcedure("SP_PatchDescriptionUpdate", ref dic, lstOut);
            if (i > 0)
            {
                strRetVal = i + "#" + Convert.ToInt32(dic["@Patch_Id"]) + "#";
            }
            return strRetVal;
        }
        /// <summary>
        /// Sends the installation, patch and Approved_By ids to SP_Web_UpdatePeltabexPatchStatus
        /// and returns the "count#id#" form.
        /// </summary>
        public string PatchRelease(FensaTro.HotfixManagement.PatchReleaseInputFilter retVal)
        {
            ListToDataTable objOLTOD = new ListToDataTable();
            string strRetVal = "";
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("@Installation_Id", retVal.Installation_Id);
            dic.Add("@Patch_Id", retVal.Patch_Id);
            dic.Add("@Approved_By", retVal.Approved_By);
          
            List<string> lstOut = new List<string>();
            List<int> lstTypes = new List<int>();
            lstOut.Add("@Patch_Id");
            lstTypes.Add(2000);
            int i = 0;
            i = objSqlHelper.ExecuteStoredProcedure("SP_Web_UpdatePeltabexPatchStatus", ref dic, lstOut);
            if (i > 0)
            {
                strRetVal = i + "#" + Convert.ToInt32(dic["@Patch_Id"]) + "#";
            }
            return strRetVal;
        }

        public string PatchInsertUpdate(FensaTro.HotfixManagement.PatchInsertUpdate retVal)
        {
            ListToDataTable objOLTOD = new ListToDataTable();
            string strRetVal = "";
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("@Patch_Id", retVal.Patch_Id);
            dic.Add("@Mode", retVal.Mode);
            // Module_version is sent as @Moduleversion, and Employee_Id as @Created_By.
            dic.Add("@Moduleversion", retVal.Module_version);
            dic.Add("@Created_By", retVal.Employee_Id);
            dic.Add("@Patch_Remark", retVal.Remark);
            dic.Add("@Patch_Type", retVal.Patch_Type);
            dic.Add("@Assign_To", retVal.AssignTo);
            dic.Add("@Installation_Id", retVal.Installation_Id);
            List<string> lstOut = new List<string>();
            List<int> lstTypes = new List<int>();
            lstOut.Add("@Patch_Id");
            lstTypes.Add(2000);
            int i = 0;
            i = objSqlHelper.ExecuteStoredProcedure("SP_Patch_InsertUpdate", ref dic, lstOut);
            if (i > 0)
            {
                strRetVal = i + "#" + Convert.ToInt32(dic["@Patch_Id"]) + "#";
            }
            return strRetVal;
        }

        /// <summary>
        /// Takes a PatchInsertUpdate but sends only its patch and installation ids.
        /// </summary>
        public string PatchReleaseToDeployment(FensaTro.HotfixManagement.PatchInsertUpdate retVal)
        {
            ListToDataTable objOLTOD = new ListToDataTable();
            string strRetVal = "";
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("@Patch_Id", retVal.Patch_Id);
            dic.Add("@Installation_Id", retVal.Installation_Id);
            List<string> lstOut = new List<string>();
            List<int> lstTypes = new List<int>();
            lstOut.Add("@Patch_Id");
            lstTypes.Add(2000);
            int i = 0;
            i = objSqlHelper.ExecuteStoredProcedure("SP_PatchReleaseToDeploymentServer", ref dic, lstOut);
            if (i > 0)
            {
                strRetVal = i + "#" + Convert.ToInt32(dic["@Patch_Id"]) + "#";
            }
            return strRetVal;
        }
        public List<FensaTro.HotfixManagement.ddlpatch> GetPatchList(FensaTro.HotfixManagement.PatchDetails retVal)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("@Status", retVal.Status_Id);
            dic.Add("@Created_By", retVal.Emp_Id);
            return objSqlHelper.GetSingleDataList<FensaTro.HotfixManagement.ddlpatch>("SP_Patch_GetList", ref dic);
        }

        /// <summary>
        /// Despite sharing its name with the PatchApproveFilter input type, this method is a
        /// lookup: it sends the employee id and returns ddlpatch rows.
        /// </summary>
        public List<FensaTro.HotfixManagement.ddlpatch> PatchApproveFilter(FensaTro.HotfixManagement.PatchDetails retVal)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("@Emp_Id", retVal.Emp_Id);
            return objSqlHelper.GetSingleDataList<FensaTro.HotfixManagement.ddlpatch>("SP_PatchApproveFilter", ref dic);
        }

        /// <summary>
        /// DisplayType and TypeId are passed unchanged to SP_GetPatchList.
        /// </summary>
        public List<FensaTro.HotfixManagement.PatchRelease> GetPatchReleaseData(FensaTro.HotfixManagement.PatchReleaseFilter obj)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("@DisplayType", obj.DisplayType);
            dic.Add("@TypeId", obj.TypeId);
            return objSqlHelper.GetSingleDataList<FensaTro.HotfixManagement.PatchRelease>("SP_GetPatchList", ref dic);
        }

        /// <summary>
        /// Calls SP_PatchApprove with a patch id and an employee id and maps the rows to
        /// PatchRelease. It reads data and is separate from PatchApprove above, which calls
        /// SP_PatchApproveReject.
        /// </summary>
        public List<FensaTro.HotfixManagement.PatchRelease> PatchApproveData(FensaTro.HotfixManagement.PatchDetails obj)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("@Patch_Id", obj.Patch_Id);
            dic.Add("@Emp_Id", obj.Emp_Id);
            return objSqlHelper.GetSingleDataList<FensaTro.HotfixManagement.PatchRelease>("SP_PatchApprove", ref dic);
        }

        public List<FensaTro.HotfixManagement.PatchBrowse> PatchBrowseData(FensaTro.HotfixManagement.PatchDetails obj)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("@Emp_Id", obj.Emp_Id);
            dic.Add("@Status_Id", obj.Status_Id);
            dic.Add("@Installation_Id", obj.Installation_Id);

            return objSqlHelper.GetSingleDataList<FensaTro.HotfixManagement.PatchBrowse>("SP_PatchBrowse_New", ref dic);
        }

        /// <summary>
        /// Fetches one patch as two result sets. Index 0 is the PatchDetails list and index 1 the
        /// PatchTokensDetails list, each seeded with one blank instance of its type before the
        /// helper fills the structure.
        /// </summary>
        public List<List<object>> GetPatchSingle(FensaTro.HotfixManagement.PatchDetails retVal)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("@Patch_Id", retVal.Patch_Id);
            lst = new List<List<object>>();
            List<object> lst1 = new List<object>();
            List<object> lst2 = new List<object>();
            lst1.Add(new FensaTro.HotfixManagement.PatchDetails());
            lst2.Add(new FensaTro.HotfixManagement.PatchTokensDetails());
            lst.Add(lst1);
            lst.Add(lst2);
            objSqlHelper.GetMultipleDataList(ref lst, "SP_Patch_GetSingle", ref dic);
            return lst;
        }

        public List<FensaTro.HotfixManagement.TokenDetails> GetTokenLink(FensaTro.HotfixManagement.TokenDetails retVal)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("@Employee_Id", retVal.Employee_Id);
            dic.Add("@All", retVal.All);
            return objSqlHelper.GetSingleDataList<FensaTro.HotfixManagement.TokenDetails>("SP_Patch_GetTokensToLink", ref dic);
        }
        /// <summary>
        /// Returns tokens for one patch as the same row type GetPatchSingle gives at index 1, but
        /// from SP_Patch_GetTokenList.
        /// </summary>
        public List<FensaTro.HotfixManagement.PatchTokensDetails> lstpatchdetails(int patch_id)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("@Patch_Id", patch_id);
            return objSqlHelper.GetSingleDataList<FensaTro.HotfixManagement.PatchTokensDetails>("SP_Patch_GetTokenList", ref dic);
        }
        /// <summary>
        /// Sends patch, token, employee and status to SP_Patch_Tokens_Linking with an empty output
        /// list. It returns an empty string whatever the procedure reports.
        /// </summary>
        public string PatchTokenLink(FensaTro.HotfixManagement.PatchTokenLink retVal)
        {
            ListToDataTable objOLTOD = new ListToDataTable();

            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("@Patch_Id", retVal.Patch_Id);
            dic.Add("@Token_Id", retVal.Token_Id);
            dic.Add("@Employee_Id", retVal.Employee_Id);
            dic.Add("@Status", retVal.Status);
            List<string> lstOut = new List<string>();
            List<int> lstTypes = new List<int>();
            string strRetVal = "";
            int i = 0;
            i = objSqlHelper.ExecuteStoredProcedure("SP_Patch_Tokens_Linking", ref dic, lstOut);
            return strRetVal;
        }


        /// <summary>
        /// Deletes by patch id, sending the employee id alongside. The result follows the
        /// "count#id#" format.
        /// </summary>
        public string PatchDelete(FensaTro.HotfixManagement.PatchTokenLink retVal)
        {
            ListToDataTable objOLTOD = new ListToDataTable();
            string strRetVal = "";
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("@Patch_Id", retVal.Patch_Id);
            dic.Add("@Employee_Id", retVal.Employee_Id);
            List<string> lstOut = new List<string>();
            List<int> lstTypes = new List<int>();
            lstOut.Add("@Patch_Id");
            lstTypes.Add(2000);
            int i = 0;
            i = objSqlHelper.ExecuteStoredProcedure("SP_Patch_Delete", ref dic, lstOut);
            if (i > 0)
            {
                strRetVal = i + "#" + Convert.ToInt32(dic["@Patch_Id"]) + "#";
            }
            return strRetVal;
        }
        public string UpdateModulesInPatch(FensaTro.HotfixManagement.ModulesInPatch retVal)
        {
            ListToDataTable objOLTOD = new ListToDataTable();
            string strRetVal = "";
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("@Patch_Id", retVal.Patch_Id);
            dic.Add("@ModuleIds", retVal.ModuleIDs);
            List<string> lstOut = new List<string>();
            List<int> lstTypes = new List<int>();
            int i = 0;
            i = objSqlHelper.ExecuteStoredProcedure("SP_UpdateModulesInPatch", ref dic, lstOut);
            return strRetVal;
        }

        /// <summary>
        /// Unlike the other reads, this returns the raw DataTable and passes the dictionary to
        /// GetSingleResultSet without ref.
        /// </summary>
        public DataTable GetPatchInfo(int Patch_Id)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("@Patch_Id", Patch_Id);
            return objSqlHelper.GetSingleResultSet("SP_GetPatchInfo", dic);
        }

        /// <summary>
        /// SP_Web_GetPatchReleaseFilterData takes no inputs, so the dictionary stays empty. In the
        /// result, index 0 is the ddlpatch list and index 1 the ddlclient list.
        /// </summary>
        public List<List<object>> PatchReleaseFilterData()
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();



            lst = new List<List<object>>();

            List<object> lst1 = new List<object>();
            List<object> lst2 = new List<object>();
            lst1.Add(new FensaTro.HotfixManagement.ddlpatch());
            lst2.Add(new FensaTro.HotfixManagement.ddlclient());
            lst.Add(lst1);
            lst.Add(lst2);

            objSqlHelper.GetMultipleDataList(ref lst, "SP_Web_GetPatchReleaseFilterData", ref dic);
            return lst;
        }
    }
}

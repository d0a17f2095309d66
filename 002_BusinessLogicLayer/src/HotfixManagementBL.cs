/*
 * Forwards patch operations to a HotfixManagementDL object that is created by the field
 * initializer, together with the lookups that feed them. The operations cover insert or update,
 * description updates, release, approval, cancellation, deletion, token links and module lists.
 * Every method passes its argument straight through and returns the data layer's string, list,
 * table or nested list unchanged.
 */
using DataAccessLayer;
using System.Collections.Generic;
using System.Data;
using FensaTro.HotfixManagement;

namespace BusinessLogicLayer
{
    public class HotfixManagementBL
    {
      /// <summary>
      /// The field initializer runs when the object is constructed, so there is no explicit
      /// constructor and each HotfixManagementBL gets its own data-access object.
      /// </summary>
      private HotfixManagementDL objDl = new HotfixManagementDL();
      public string PatchInsertUpdate(PatchInsertUpdate retVal)
      {
          return objDl.PatchInsertUpdate(retVal);
      }

        public string PatchReleaseToDeployment(PatchInsertUpdate retVal)
        {
            return objDl.PatchReleaseToDeployment(retVal);
        }

        public string PatchDescriptionUpdate(PatchInsertUpdate retVal)
        {
            return objDl.PatchDescriptionUpdate(retVal);
        }

     public string PatchRelease(PatchReleaseInputFilter retVal)
     {
         return objDl.PatchRelease(retVal);
     }

     public string PatchApprove(PatchApproveFilter retVal)
     {
         return objDl.PatchApprove(retVal);
     }

        /// <summary>
        /// Cancellation takes the same PatchApproveFilter argument type as PatchApprove, so both
        /// calls accept the same shape of input.
        /// </summary>
        public string PatchCancel(PatchApproveFilter retVal)
     {
         return objDl.PatchCancel(retVal);
     }


        public List<ddlpatch> GetPatchList(PatchDetails retVal)
        {
          return objDl.GetPatchList(retVal);
        }

        public List<ddlpatch> PatchApproveFilter(PatchDetails retVal)
        {
            return objDl.PatchApproveFilter(retVal);
        }

        public List<PatchRelease> GetPatchReleaseData(PatchReleaseFilter obj)
     {
         return objDl.GetPatchReleaseData(obj);
     }

        public List<PatchRelease> PatchApproveData(PatchDetails obj)
        {
            return objDl.PatchApproveData(obj);
        }

     public List<PatchBrowse> PatchBrowseData(PatchDetails obj)
     {
         return objDl.PatchBrowseData(obj);
     }

        public List<List<object>> GetPatchSingle(PatchDetails retVal)
        {
            return objDl.GetPatchSingle(retVal);
        }

        public List<TokenDetails> GetTokenLink(TokenDetails retVal)
        {
            return objDl.GetTokenLink(retVal);
        }

        /// <summary>
        /// The public name differs from the data-layer method it calls, lstpatchdetails, so a
        /// search for one name finds only one side of the call.
        /// </summary>
        public List<PatchTokensDetails> lstgetpatchdetails(int Patch_ID)
        {
            return objDl.lstpatchdetails(Patch_ID);
        }

        public string PatchTokenLink(PatchTokenLink retVal)
        {
            return objDl.PatchTokenLink(retVal);
        }

        public string PatchDelete(PatchTokenLink retVal)
        {
            return objDl.PatchDelete(retVal);
        }

        public string UpdateModulesInPatch(ModulesInPatch retVal)
        {
            return objDl.UpdateModulesInPatch(retVal);
        }

        public DataTable GetPatchInfo(int Patch_Id)
        {
            return objDl.GetPatchInfo(Patch_Id);
       }

        /// <summary>
        /// Takes no filter, so the data layer alone decides what the returned nested lists contain.
        /// </summary>
        public List<List<object>> PatchReleaseFilterData()
        {
            return objDl.PatchReleaseFilterData();
        }
    }
}

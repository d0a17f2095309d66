/*
 * Declares the employee and patch management reply types. Most of them inherit the success flag,
 * message, payload and count from BaseResponse and add one list of FensaTro model objects. The
 * patch filter reply instead nests two lists inside a separate data class. PatchSingle and the
 * filter data class do not derive from BaseResponse. PatchInfo carries scalar patch fields next to
 * its token list.
 */
using System.Collections.Generic;
using FensaTro.Employee;

namespace PeltabexSupportServicesResponse
{
    public class EmployeeServicesResponse
    {

    }

    public class LoginDetailsResponse : BaseResponse
    {
        public List<FensaTro.LoginDetails> lstLoginDetails { get; set; }
    }

    public class ContactBrowseListResponse : BaseResponse
    {
        public List< FensaTro.Employee.ContactBrowse> lstContactBrowse { get; set; }
    }

    public class EPTicketDetailsResponse : BaseResponse
    {
        public List<FensaTro.Employee.EPTicketDetails> lstEPTicketDetails { get; set; }
    }

    public class EP_EmployeeDetailsResponse : BaseResponse
    {
        public List<FensaTro.Employee.Employee> lstEmployeeDetails { get; set; }
    }

    public class Ep_TokenSummaryResponse : BaseResponse
    {
        public List<FensaTro.Employee.TokenSummary> lstTokenSummary { get; set; }
    }

    public class ReamrkDetailsResponse : BaseResponse
    {
        public List<FensaTro.Employee.RemarkData> lstRemarkDetails { get; set; }
    }

    #region Patch Management
    public class PatchListResponse : BaseResponse
    {
        public List<FensaTro.HotfixManagement.ddlpatch> lstPatch { get; set; }
    }

    public class PatchReleaseDataResponse : BaseResponse
    {
        public List<FensaTro.HotfixManagement.PatchRelease> lstPatch { get; set; }
    }
    public class PatchBrowseDataResponse : BaseResponse
    {
        public List<FensaTro.HotfixManagement.PatchBrowse> lstPatch { get; set; }
    }
    /// <summary>
    /// Unlike its siblings, this puts its payload in one Result object, so the patch list and the
    /// client list come back together in a single reply.
    /// </summary>
    public class PatchReleaseFilterResponse : BaseResponse
    {
        public PatchReleaseFilterData Result { get; set; }
    }
    /// <summary>
    /// Plain holder for the two filter lists. It has no success flag or message; those come from
    /// the enclosing PatchReleaseFilterResponse.
    /// </summary>
    public class PatchReleaseFilterData
    {
        public List<FensaTro.HotfixManagement.ddlpatch> lstPatch { get; set; }
        public List<FensaTro.HotfixManagement.ddlclient> lstClient { get; set; }
    }
    /// <summary>
    /// Pairs patch detail rows with their token rows. It does not derive from BaseResponse, so it
    /// carries no success flag, message or count of its own.
    /// </summary>
    public class PatchSingle
    {
        public List<FensaTro.HotfixManagement.PatchDetails> lstPatchDtl { get; set; }
        public List<FensaTro.HotfixManagement.PatchTokensDetails> lstToken { get; set; }
    }
    public class TokenDetailsResponse : BaseResponse
    {
        public List<FensaTro.HotfixManagement.TokenDetails> lstToken { get; set; }
    }
    /// <summary>
    /// Besides the base reply fields, carries patch attributes as separate scalar properties plus a
    /// token detail list, rather than a single list of results.
    /// </summary>
    public class PatchInfo : BaseResponse
    {
        public string ModuleIds { get; set; }
        public int AssignTo { get; set; }
        public string StrFileInfo { get; set; }
        public string Patch_Remark { get; set; }
        public int patchtype_id { get; set; }
        public List<FensaTro.HotfixManagement.PatchTokensDetails> lstTokendetails { get; set; }
    }
    #endregion
}

/*
 * Declares the WCF REST contract for patch work. It covers creating, listing, describing and
 * deleting patches, linking tickets and modules to a patch, and removing patch files. It also
 * moves a patch through release, approval, cancellation and release to deployment. Every POST
 * takes a single string, objData, in a wrapped JSON body, so the contract carries no typed request
 * fields and the implementation alone decides which keys it reads. The GETs bind their arguments
 * from the query string by the names in each UriTemplate. All replies are JSON.
 */
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using PeltabexSupportServicesResponse;

namespace PeltabexSupportServices
{
    /// <summary>
    /// Patch operations of HotfixManagementService.
    /// </summary>
    [ServiceContract]
    public interface IHotfixManagementService
    {
        /// <summary>
        /// The UriTemplate repeats the operation name, so a client posts to
        /// {service}.svc/PatchInsertUpdate, which is the URL Api.Post builds from the operation
        /// name.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "PatchInsertUpdate", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        BaseResponse PatchInsertUpdate(string objData);

        /// <summary>
        /// A list query that is still a POST: its filter travels as the objData string in the body,
        /// not in the query string.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetPatchList", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        PatchListResponse GetPatchList(string objData);

        /// <summary>
        /// GetTokenLink reads links through its own TokenDetailsResponse. PatchTokenLink, below,
        /// writes them and answers only with the BaseResponse success flag and message.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetTokenLink", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        TokenDetailsResponse GetTokenLink(string objData);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "PatchTokenLink", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        BaseResponse PatchTokenLink(string objData);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "PatchDelete", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        BaseResponse PatchDelete(string objData);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "AddModulesInPatch", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        BaseResponse AddModulesInPatch(string objData);

        /// <summary>
        /// Returns a PatchInfo directly rather than a wrapper response, so the reply has no
        /// separate success flag unless PatchInfo carries one.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "GetPatchInfo?Patch_Id={Patch_Id}", ResponseFormat = WebMessageFormat.Json)]
        PatchInfo GetPatchInfo(int Patch_Id);

        /// <summary>
        /// Both values come from the query string, so a client must URL-encode a FilePath that
        /// holds '&amp;', '?' or '#'. Otherwise the path is cut short or split before it reaches
        /// the method.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "FileDelete?Patch_Name={Patch_Name}&FilePath={FilePath}", ResponseFormat = WebMessageFormat.Json)]
        PatchInfo FileDelete(string Patch_Name, string FilePath);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetPatchReleaseData", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        PatchReleaseDataResponse GetPatchReleaseData(string objData);

        /// <summary>
        /// Takes no arguments, since its URI has no query template; the same request always asks
        /// for the same filter data.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "GetPatchReleaseFilterData", ResponseFormat = WebMessageFormat.Json)]
        PatchReleaseFilterResponse GetPatchReleaseFilterData();

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "PatchRelease", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        BaseResponse PatchRelease(string objData);

        /// <summary>
        /// PatchApproveFilter answers with the same PatchListResponse type as GetPatchList.
        /// PatchApproveData answers with the same PatchReleaseDataResponse as GetPatchReleaseData.
        /// Clients can therefore read approval lists with the shapes they already use for release
        /// lists, and a change to either response type affects both operations.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "PatchApproveFilter", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        PatchListResponse PatchApproveFilter(string objData);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "PatchApproveData", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        PatchReleaseDataResponse PatchApproveData(string objData);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "PatchBrowse", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        PatchBrowseDataResponse PatchBrowse(string objData);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "PatchApprove", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        BaseResponse PatchApprove(string objData);

        /// <summary>
        /// CancelPatch, PatchReleaseToDeployment and UpdatePatchDescription report only success and
        /// a message through BaseResponse; any changed patch data must be read back with
        /// GetPatchList or GetPatchInfo.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "CancelPatch", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        BaseResponse CancelPatch(string objData);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "PatchReleaseToDeployment", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        BaseResponse PatchReleaseToDeployment(string objData);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "UpdatePatchDescription", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        BaseResponse UpdatePatchDescription(string objData);
    }
}

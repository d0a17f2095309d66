/*
 * Declares the WCF REST contract for document records: two GETs list documents for a reference id
 * and entity type, and three POSTs save or delete a document. Each POST receives the whole request
 * as one JSON string, objData, inside a wrapped body, and the implementation parses it itself.
 * DownloadDocument streams a file chosen by name.
 */
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using PeltabexSupportServicesResponse;

namespace PeltabexSupportServices
{
    /// <summary>
    /// Document operations of DocumentManagementService.
    /// </summary>
    [ServiceContract]
    public interface IDocumentManagementService
    {
        [OperationContract]
        [WebGet(UriTemplate = "getDocuments?Ref_Id={Ref_Id}&Entity_Type={Entity_Type}", ResponseFormat = WebMessageFormat.Json)]
        DocumentResponse getDocuments(int Ref_Id, int Entity_Type);

        [OperationContract]
        [WebGet(UriTemplate = "getPatchDocuments?Ref_Id={Ref_Id}&Entity_Type={Entity_Type}", ResponseFormat = WebMessageFormat.Json)]
        DocumentResponse getPatchDocuments(int Ref_Id, int Entity_Type);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "SaveDocument", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        BaseResponse SaveDocument(string objData);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "DeleteDocument", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        BaseResponse DeleteDocument(string objData);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "DeletePatchDocument", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        BaseResponse DeletePatchDocument(string objData);

        /// <summary>
        /// No ResponseFormat is set because the result is a Stream, which WCF writes out as raw
        /// bytes instead of serializing it. The tests expect a missing name, or one that climbs out
        /// of the folder, to give 404 with a JSON ErrorMessage.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "DownloadDocument?File_Name={File_Name}")]
        Stream DownloadDocument(string File_Name);
    }
}

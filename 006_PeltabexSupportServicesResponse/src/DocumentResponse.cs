/*
 * Adds a serialized list of FensaTro documents to the base reply fields. The separate service
 * response class declares no members.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using FensaTro.DocumentManagement;


namespace PeltabexSupportServicesResponse
{
    public class DocumentServiceResponse
    {

    }

    [DataContract]
    public class DocumentResponse : BaseResponse
    {
 
        [DataMember]
        public List<Document> lstDocuments { get; set; }
    }
}

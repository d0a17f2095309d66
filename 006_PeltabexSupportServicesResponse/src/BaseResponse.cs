/*
 * Holds the success flag, client message, string payload and record count that the response
 * classes inherit, serialized as a data contract.
 */
using System.Runtime.Serialization;


namespace PeltabexSupportServicesResponse
{
    [DataContract]
    public class BaseResponse
    {
        [DataMember]
        public bool IsSuccess{get;set;}

        [DataMember]
        public string ClientMessage { get; set; }

        [DataMember]
        public string Data { get; set; }

        [DataMember]
        public int TotalRecordCount { get; set; }

    }
}

/*
 * Serializes an error's status code and message, with the code kept as a string rather than a
 * number.
 */
using System.Runtime.Serialization;


namespace PeltabexSupportServicesResponse
{
    [DataContract]
    public class ExcepetionFaultContract
    {
        [DataMember]
        public string StatusCode { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }
    }
}

/*
 * Request data carrying an integer Customer_Id and a GUID held as text.
 */
using System.Runtime.Serialization;

namespace FensaTro
{
    [DataContract]
    public class SendOTPFilter
    {
        [DataMember]
        public int Customer_Id { get; set; }

        [DataMember]
        public string GUID { get; set; }
    }
}

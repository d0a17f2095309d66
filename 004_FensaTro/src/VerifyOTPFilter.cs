/*
 * Request data carrying a Customer_Id and two codes, Email_OTP and Mobile_OTP, both held as text.
 */
using System.Runtime.Serialization;

namespace FensaTro
{
    [DataContract]
    public class VerifyOTPFilter
    {
        [DataMember]
        public int Customer_Id { get; set; }

        [DataMember]
        public string Email_OTP { get; set; }

        [DataMember]
        public string Mobile_OTP { get; set; }
    }
}

/*
 * Carries an employee id and an integer Token_Close_Right value as one data contract.
 */
using System.Runtime.Serialization;

namespace FensaTro
{
   [DataContract]
    public class LoginDetails
    {
        [DataMember]
        public int Employee_Id { get; set; }
        [DataMember]
        public int Token_Close_Right { get; set; }
    }
}

/*
 * Carries one login attempt: the login name and password, the client's IP address, machine name,
 * browser and operating system as text, and an integer Employee_Id that reads 0 when not supplied.
 */
using System;
using System.Runtime.Serialization;
namespace FensaTro.Employee
{
    [DataContract]
    public class LoginFilter
    {
        [DataMember]
        public string Login_Name { get; set; }

        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public string IPAddress { get; set; }

        [DataMember]
        public string MachineName { get; set; }

        [DataMember]
        public string Browser { get; set; }

        [DataMember]
        public string OperatingSystem { get; set; }

        [DataMember]
        public int Employee_Id { get; set; }
    }
}

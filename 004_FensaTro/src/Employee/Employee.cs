/*
 * Holds one employee as an integer Emp_Id plus name, email and mobile values as text, all four
 * marked as data members.
 */
using System.Runtime.Serialization;


namespace FensaTro.Employee
{
    public  class Employee
    {
        [DataMember]
        public int Emp_Id { get; set; }

        [DataMember]
        public string Emp_Name { get; set; }

        [DataMember]
        public string Email_Id { get; set; }

        [DataMember]
        public string Mobile { get; set; }
    }
}

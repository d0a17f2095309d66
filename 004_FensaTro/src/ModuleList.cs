/*
 * Holds one module's integer id and name, so each instance is a single entry.
 */
using System.Runtime.Serialization;

namespace FensaTro
{
    [DataContract]
    public class ModuleList
    {
        [DataMember]
        public int Module_Id { get; set; }
        [DataMember]
        public string Module_name { get; set; }
    }
}

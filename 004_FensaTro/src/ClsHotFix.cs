/*
 * Contracts for recording a hotfix patch and for listing recorded patches. HotFix is the input
 * side, with module, version, client and server details. HotFixDetails is an output row in which
 * Patch_Id and Date come back as strings.
 */
using System.Runtime.Serialization;

namespace FensaTro
{
    [DataContract]
    public class HotFix
    {
        /// <summary>
        /// Module_Id is a string here, while HotFixDetailsFilter.Module_Id is an int.
        /// </summary>
        [DataMember]
        public string Module_Id { get; set; }

        [DataMember]
        public string Module_Version { get; set; }
        
        [DataMember]
        public string Patch_Name { get; set; }
        
        [DataMember]
        public string Patch_Description { get; set; }

        [DataMember]
        public string Client_Id { get; set; }
        [DataMember]
        public string Server_Name { get; set; }
        [DataMember]
        public string UserName { get; set; }
    }

    [DataContract]
    public class HotFixDetails
    {
        [DataMember]
        public string Patch_Id { get; set; }
        [DataMember]
        public string Date { get; set; }

        [DataMember]
        public string Patch_Name { get; set; }

        [DataMember]
        public string Patch_Description { get; set; }
        [DataMember]
        public string Module { get; set; }
        [DataMember]
        public string Build_Version { get; set; }

    }
}

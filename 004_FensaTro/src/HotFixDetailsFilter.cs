/*
 * Filter for browsing hotfix records. As a Pagination subclass it also carries PageIndex and
 * PageSize, and since both classes are data contracts, all these fields serialize together.
 */
using System.Runtime.Serialization;

namespace FensaTro
{
    [DataContract]
    public class HotFixDetailsFilter : Pagination
    {
        [DataMember]
        public int Module_Id { get; set; }
        [DataMember]
        public string From_Date { get; set; }
        [DataMember]
        public string To_Date { get; set; }
        [DataMember]
        public string Patch_Name { get; set; }
        [DataMember]
        public string Description { get; set; }
    }
}
